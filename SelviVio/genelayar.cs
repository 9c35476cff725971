/*
 * Keeps process-wide settings and session state in static members shared by every caller: one
 * HttpClient, login values, paired series/sequence values and option flags. gorulen is the one
 * property with a custom setter, which stores a count and raises gonderildi when it changes.
 */
using SelviVio;
using SelviVio.model;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace SelviVio
{
	public static class genelayar
	{
		/// <summary>
		/// One shared client that callers reuse; responses are buffered up to 2,000,000,000 bytes,
		/// and larger bodies make the request fail.
		/// </summary>
		public static HttpClient client = new HttpClient { MaxResponseContentBufferSize = 2000000000 };
		public static Boolean girildimi { get; set; }
		public static string kullaniciadi { get; set; }
		public static string kullanicisifre { get; set; }
		public static string url { get; set; }
		public static String yol { get; set; }
		public static String barkodayraci { get; set; }
		public static gkullanici kullanici { get; set; } = new gkullanici();
		public static String cikisevrakseri { get; set; }
		public static int cikisevraksira { get; set; }
		public static String girisevrakseri { get; set; }
		public static int girisevraksira { get; set; }
		public static String tahsilatseri { get; set; }
		public static int tahsilatsira { get; set; }
		public static String siparisseri { get; set; }
		public static int siparissira { get; set; }
		public static int tutarbasamak { get; set; } = 2;
		public static int satirbasamak { get; set; } = 2;
		public static bool demo { get; set; } = false;
		public static bool sakla { get; set; } = false;
		public static string serialkey { get; set; } = "";
		public static bool stokmiktaruyari { get; set; } = false;
		private static long fgorulen;

		static genelayar()
		{
			new HttpClient { MaxResponseContentBufferSize = 2000000000 }.DefaultRequestHeaders.Add("Accept", "application/json");
		}

		public static long gorulen
		{
			get
			{
				return fgorulen;
			}
			set
			{
				// Only a real change notifies, so setting 5 when it already holds 5 raises
				// nothing, while setting 6 raises gonderildi with 6.
				if (fgorulen != value)
				{
					fgorulen = value;
					if (gonderildi != null)
					{
						gonderildi(value);
					}
				}
			}
		}

		/// <summary>
		/// Handlers receive the new gorulen value.
		/// </summary>
		public static event Gonderildi gonderildi;
	}
}
