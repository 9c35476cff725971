using SelviVio.model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelviVio
{
	public partial class frmsiparissevk : ContentPage
	{
		ObservableCollection<siparisbaslik> satirlar;
		siparisbaslik secilen;
		int turu = 14;
		postdata p = new postdata();
		
		public frmsiparissevk(int _turu)
		{
			turu = _turu;
			InitializeComponent();
			// 114 switches the page to acceptance mode; turu is also sent with the list request.
			if(turu==114)
			{
				this.Title = "Sipariş Kabul";
				lblbaslik.Text = "Kabul Edilecek Siparişler";
			}
			// satirlar is still null here, so the list shows nothing until a load assigns a
			// collection.
			ListViewSiparisler.BindingContext = satirlar;
			// When the send notification arrives, the order last opened from this list is removed
			// from it.
			genelayar.gonderildi += DegisenYakala;
			
		}
		/// <summary>
		/// The argument is ignored. Only the row stored in secilen is removed, and clearing it
		/// afterwards makes a second notification a no-op.
		/// </summary>
		void DegisenYakala(Int64 e)
		{
			if (secilen != null)
			{
				satirlar.Remove(secilen);
				secilen = null;
			}
		}

		
		async void btnlistele_Clicked(object sender, EventArgs e)
		{
			if (genelayar.demo)
			{
				DemoGoster();
			}
			else
			{
				await ListeGoster();
			}
		}
		void DemoGoster()
		{
			if (satirlar != null)
				satirlar.Clear();
			// Fixed sample orders are parsed the same way as a server response, with no network
			// call.
			string g = @" [{  	""tarih"": ""2015-12-16T00:00:00"",  	""evrak"": ""AS-206713042"",  	""cariadi"": ""ÖRNEK CARİ 01"",  	""carino"": 3128,  	""depokod"": ""MERKEZ"",  	""idno"": 373365,  	""evrakseri"": ""AS"",  	""evraksira"": ""206713042"",  	""carikod"": ""3128""  },  {  	""tarih"": ""2015-12-21T00:00:00"",  	""evrak"": ""AS-206713045"",  	""cariadi"": ""ÖRNEK CARİ 02"",  	""carino"": 39,  	""depokod"": ""MERKEZ"",  	""idno"": 373612,  	""evrakseri"": ""AS"",  	""evraksira"": ""206713045"",  	""carikod"": ""M06.0001""  },    {  	""tarih"": ""2016-12-01T00:00:00"",  	""evrak"": ""WEB-44638"",  	""cariadi"": ""ÖRNEK CARİ 03"",  	""carino"": 2754,  	""depokod"": ""MERKEZ"",  	""idno"": 396868,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44638"",  	""carikod"": ""120/34/61""  },  {  	""tarih"": ""2016-12-02T00:00:00"",  	""evrak"": ""WEB-44651"",  	""cariadi"": ""ÖRNEK CARİ 04"",  	""carino"": 2799,  	""depokod"": ""MERKEZ"",  	""idno"": 396958,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44651"",  	""carikod"": ""2799""  },  {  	""tarih"": ""2016-12-03T00:00:00"",  	""evrak"": ""WEB-44657"",  	""cariadi"": ""ÖRNEK CARİ 05"",  	""carino"": 2255,  	""depokod"": ""MERKEZ"",  	""idno"": 397094,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44657"",  	""carikod"": ""M02.0002""  },  {  	""tarih"": ""2016-12-03T00:00:00"",  	""evrak"": ""WEB-44658"",  	""cariadi"": ""ÖRNEK CARİ 06"",  	""carino"": 1313,  	""depokod"": ""MERKEZ"",  	""idno"": 397098,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44658"",  	""carikod"": ""M03.0001""  },  {  	""tarih"": ""2016-12-03T00:00:00"",  	""evrak"": ""WEB-44659"",  	""cariadi"": ""ÖRNEK CARİ 07"",  	""carino"": 1492,  	""depokod"": ""MERKEZ"",  	""idno"": 397107,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44659"",  	""carikod"": ""M35.0017""  },    {  	""tarih"": ""2016-12-05T00:00:00"",  	""evrak"": ""WEB-44668"",  	""cariadi"": ""ÖRNEK CARİ 08"",  	""carino"": 2548,  	""depokod"": ""MERKEZ"",  	""idno"": 397276,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44668"",  	""carikod"": ""120/79""  },  {  	""tarih"": ""2016-12-08T00:00:00"",  	""evrak"": ""WEB-44711"",  	""cariadi"": ""ÖRNEK CARİ 09"",  	""carino"": 2579,  	""depokod"": ""MERKEZ"",  	""idno"": 397674,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44711"",  	""carikod"": ""2579""  },    {  	""tarih"": ""2016-12-09T00:00:00"",  	""evrak"": ""WEB-44722"",  	""cariadi"": ""ÖRNEK CARİ 10"",  	""carino"": 1591,  	""depokod"": ""MERKEZ"",  	""idno"": 397779,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44722"",  	""carikod"": ""M01.0005/S""  },  {  	""tarih"": ""2016-12-09T00:00:00"",  	""evrak"": ""WEB-44725"",  	""cariadi"": ""ÖRNEK CARİ 10"",  	""carino"": 1591,  	""depokod"": ""MERKEZ"",  	""idno"": 397795,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44725"",  	""carikod"": ""M01.0005/S""  },  {  	""tarih"": ""2016-12-09T00:00:00"",  	""evrak"": ""WEB-44730"",  	""cariadi"": ""ÖRNEK CARİ 11"",  	""carino"": 3729,  	""depokod"": ""MERKEZ"",  	""idno"": 397806,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44730"",  	""carikod"": ""3729""  },  {  	""tarih"": ""2016-12-09T00:00:00"",  	""evrak"": ""WEB-44720"",  	""cariadi"": ""ÖRNEK CARİ 12"",  	""carino"": 3535,  	""depokod"": ""MERKEZ"",  	""idno"": 397757,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44720"",  	""carikod"": ""3535""  },  {  	""tarih"": ""2016-12-12T00:00:00"",  	""evrak"": ""WEB-44749"",  	""cariadi"": ""ÖRNEK CARİ 13"",  	""carino"": 3889,  	""depokod"": ""MERKEZ"",  	""idno"": 398030,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44749"",  	""carikod"": ""3889""  },    {  	""tarih"": ""2017-01-07T00:00:00"",  	""evrak"": ""WEB-44937"",  	""cariadi"": ""ÖRNEK CARİ 14"",  	""carino"": 4132,  	""depokod"": ""MERKEZ"",  	""idno"": 399407,  	""evrakseri"": ""WEB"",  	""evraksira"": ""44937"",  	""carikod"": ""FBOX""  }] ";
			satirlar = JsonConvert.DeserializeObject<ObservableCollection<siparisbaslik>>(g);
			Device.BeginInvokeOnMainThread(() =>
			{
				ListViewSiparisler.BindingContext = satirlar;
			});


		}
		/// <summary>
		/// Marshalled to the UI thread so it can be called from any thread.
		/// </summary>
		void CalisanGoster(bool goster)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				gosterstack.IsVisible = goster;
				gosteractive.IsRunning = goster;
			});
		}

		async Task ListeGoster()
		{
			// Empty the current rows before the request so stale orders are not shown while
			// waiting.
			if (satirlar != null)
				satirlar.Clear();
			IsBusy = true;
			CalisanGoster(true);
			istekmodel.siparisbaslik istek = new istekmodel.siparisbaslik(turu);
			string s = await p.Yap("siparisbaslik.ashx", istek.toJson());
			if (satirlar != null)
				satirlar.Clear();
			if (!p.hata)
			{
				// A new collection replaces the old one, so the binding must be set again. If the
				// response deserializes to null, satirlar becomes null, which the null checks
				// above allow.
				satirlar = JsonConvert.DeserializeObject<ObservableCollection<siparisbaslik>>(s);
				Device.BeginInvokeOnMainThread(() =>
				{
					ListViewSiparisler.BindingContext = satirlar;
				});
			}
			else
			{
				// On error the previous, now emptied, collection stays bound.
				await DisplayAlert("Hata", p.hatamesaj, "Tamam");
			}
			IsBusy = false;
			CalisanGoster(false);
		}


		async void ListViewSiparisler_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Resetting SelectedItem below raises this event again with null; returning here stops
			// a second navigation.
			if (e.SelectedItem == null) return;
			secilen = e.SelectedItem as siparisbaslik;
			// The picked order is kept so DegisenYakala can remove it once it has been sent.
			await this.Navigation.PushAsync(new formsiparisokut(secilen.idno));
			// Clearing the selection lets the same row be tapped again after returning.
			ListViewSiparisler.SelectedItem = null;
		}
	}
}
