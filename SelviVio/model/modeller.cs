/*
 * Defines plain data classes, mostly auto-properties whose initializers or constructors set
 * starting values, so how much a new instance holds before assignment differs from class to class.
 * fatura and siparis each pair one header object with a list of row objects. gecis is a static
 * holder: every reader in the process sees the same values, so something must assign them before
 * they are read. stok is the only class with logic; it reads its fiyatlistesi object and the
 * static genelayar settings to build display text and an image source.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.model
{
	public class banka
	{
		public int BANKANO {
			get;
			set;
		}
		public String BANKAKOD {
			get;
			set;
		}
		public String BANKAADI {
			get;
			set;
		}
		public String SUBE {
			get;
			set;
		}
		public String SUBENO {
			get;
			set;
		}
		public String KESIDEYERI {
			get;
			set;
		}
		public String HESAPNO {
			get;
			set;
		}
		public double KESINTI {
			get;
			set;
		}
		public int VADE {
			get;
			set;
		}

		/// <summary>
		/// Every string starts empty and every number starts at 0, so a new banka can be
		/// concatenated or bound without null checks.
		/// </summary>
		public banka ()
		{
			this.BANKANO = 0;
			this.BANKAADI = "";
			this.BANKAKOD = "";
			this.SUBE = "";
			this.SUBENO = "";
			this.KESIDEYERI = "";
			this.HESAPNO = "";
			this.KESINTI = 0;
			this.VADE = 0;
		}
	}

	/// <summary>
	/// CARINO and VADE are nullable, but the constructor sets both to 0, so they are null only if a
	/// caller later assigns null.
	/// </summary>
	public class cari
	{
		public int? CARINO { get; set; }
		public String KOD { get; set; }
		public String ADI { get; set; }
		public double B_TLBAKIYE { get; set; }
		public String DURUM { get; set; }
		public double B_DOVIZBAKIYE { get; set; }
		public String KUR { get; set; }
		public String OZELKOD { get; set; }
		public String IL { get; set; }
		public String ULKE_ADI { get; set; }
		public double TLBAKIYE { get; set; }
		public String TLD { get; set; }
		public double USDBAKIYE { get; set; }
		public String USDD { get; set; }
		public double EURBAKIYE { get; set; }
		public String EURD { get; set; }
		public String KOD1 { get; set; }
		public String KOD2 { get; set; }
		public String KOD3 { get; set; }
		public String KOD4 { get; set; }
		public String KOD5 { get; set; }
		public String TEL1 { get; set; }
		public String TEL2 { get; set; }
		public String ILCE { get; set; }
		public String GSM { get; set; }
		public String EMAIL { get; set; }
		public String YETKILI { get; set; }
		public double RISKLIMITI { get; set; }
		public double KREDILIMITI { get; set; }
		public double INDIRIMORAN { get; set; }
		public String SATICIADI { get; set; }
		public int? VADE { get; set; }
		public int FIYATNO { get; set; }
		public int FIYATLISTESI { get; set; }
		public double TLBORC { get; set; }
		public double TLALACAK { get; set; }
		public String web { get; set; } = "";
		public String anagrup { get; set; } = "";
		public String adres1 { get; set; } = "";
		public String adres2 { get; set; } = "";
		public String vergidairesi { get; set; } = "";
		public String vergino { get; set; } = "";
		public String notumuz { get; set; } = "";

		/// <summary>
		/// C# concatenation treats null strings as empty. With ILCE "A", IL "B" and TEL1 "5" this
		/// returns "A/B  Tel:5". On a fresh cari, where all three are still null, it returns "/
		/// Tel:".
		/// </summary>
		public String adressatiri {
			get {
				return ILCE + "/" + IL + "  Tel:" + TEL1;
			}
		}

		/// <summary>
		/// Only the listed members get values here. KUR becomes "TL" and FIYATNO becomes 1. Strings
		/// it skips, such as DURUM, IL, ILCE and TEL1, stay null. web through notumuz already start
		/// empty from their initializers.
		/// </summary>
		public cari ()
		{
			this.CARINO = 0;
			this.KOD = "";
			this.ADI = "";
			this.B_DOVIZBAKIYE = 0;
			this.B_TLBAKIYE = 0;
			this.KUR = "TL";
			this.FIYATNO = 1;
			this.KREDILIMITI = 0;
			this.RISKLIMITI = 0;
			this.INDIRIMORAN = 0;
			this.VADE = 0;
		}
	}

	public class depo
	{
		public int depono { get; set; }
		public String depokod { get; set; }

		/// <summary>
		/// These are the same warehouse defaults that gkullanici uses for depono and depokod, so a
		/// default depo matches a default user's warehouse.
		/// </summary>
		public depo ()
		{
			this.depono = 1;
			this.depokod = "MERKEZ";
		}
	}

	public class digerbilgiler
	{
		public string adi { get; set; } = "";
		public string deger { get; set; } = "";

		public digerbilgiler ()
		{
		}
	}

	/// <summary>
	/// Both DateTime defaults here and in the classes below read DateTime.Now when each instance is
	/// created. Two objects built moments apart therefore carry slightly different times.
	/// </summary>
	public class ekstre
	{
		public DateTime tarih { get; set; } = DateTime.Now;
		public int carino { get; set; }
		public String turadi { get; set; } = "";
		public String evrak { get; set; } = "";
		public double borc { get; set; }
		public double alacak { get; set; }
		public double bakiye { get; set; }
		public String kur { get; set; } = "TL";
		public String d { get; set; } = " ";
		public String bakiyeli { get; set; } = "";
		public long idno { get; set; }
		public String aciklama { get; set; }
		public int fatura { get; set; }
		public int tahsilat { get; set; }

		public ekstre ()
		{
		}
	}

	public class siparislistesi
	{
		public string CARIKOD { get; set; } = "";
		public DateTime TARIH { get; set; } = DateTime.Now;
		public string TURADI { get; set; } = "";
		public string EVRAKSERI { get; set; } = "";
		public int TIPI { get; set; }
		public string DEPOKOD { get; set; } = "";
		public string KURSIMGE { get; set; } = "";
		public string CARIADI { get; set; } = "";
		public int EVRAKSIRA { get; set; }
		/// <summary>
		/// This identifier is a double here and in several other classes, but Int64 in
		/// siparisbaslik.idno, so moving it between them needs an explicit conversion.
		/// </summary>
		public double IDNO { get; set; }
		public string EVRAK { get; set; } = "";
		public double DOVIZTUTAR { get; set; }
		public double TLTUTAR { get; set; }
		public string DURUM { get; set; } = "";
		public int CARINO { get; set; }

		public siparislistesi ()
		{
		}
	}

	/// <summary>
	/// There are no initializers in this class. Strings and nullable ints start as null, doubles as
	/// 0, and DateTime members as DateTime.MinValue until they are assigned.
	/// </summary>
	public class faturasatir
	{
		public String FINISHKOD { get; set; }
		public String OEMNO { get; set; }
		public String STOKADI { get; set; }
		public String MARKA { get; set; }
		public String MODEL { get; set; }
		public String ANAGRUP { get; set; }
		public String OZELKOD { get; set; }
		public String BIRIM { get; set; }
		public String BARKOD { get; set; }
		public DateTime TARIH { get; set; }
		public String TURADI { get; set; }
		public String EVRAKNO { get; set; }
		public double MIKTAR { get; set; }

		public double STOKHAR_TLBIRIMFIYATI { get; set; }
		public double STOKHAR_TLVERGI { get; set; }
		public double STOKHAR_TLTUTAR { get; set; }
		public double STOKHAR_INDIRIM1 { get; set; }
		public double STOKHAR_INDIRIM2 { get; set; }
		public double STOKHAR_INDIRIM3 { get; set; }
		public double STOKHAR_INDIRIM4 { get; set; }
		public double STOKHAR_INDIRIM5 { get; set; }
		public double STOKHAR_INDIRIM6 { get; set; }
		public double STOKHAR_INDIRIM7 { get; set; }
		public double STOKHAR_INDIRIM8 { get; set; }
		public double STOKHAR_DOVIZBIRIMFIYATI { get; set; }
		public double STOKHAR_DOVIZVERGI { get; set; }
		public double STOKHAR_DOVIZTUTAR { get; set; }
		public String IRSALIYEEVRAKNO { get; set; }
		public DateTime STOKHAR_IRSTARIHI { get; set; }
		public int? KDV { get; set; }
		public String STOKHAR_PARTI { get; set; }
		public int? STOKHAR_BEDEN { get; set; }
		public int? STOKHAR_RENK { get; set; }
		public String SATIRACIKLMASI { get; set; }
		public double STOKHAR_TOPLAMINDIRIM { get; set; }
		public double STOKHAR_MASRAF1 { get; set; }
		public double STOKHAR_MASRAF2 { get; set; }
		public double STOKHAR_TOPLAMMASRAF { get; set; }
		public double STOKHAR_DOVIZTOPLAMINDIRIM { get; set; }
		public double STOKHAR_DOVIZTOPLAMMASRAF { get; set; }
		public String STOKHAR_SAAT { get; set; }
		public double STOKHAR_NETTLBIRIMFIYATI { get; set; }
		public double STOKHAR_NETDOVIZBIRIMFIYATI { get; set; }
		public double STOKHAR_NETTLTUTAR { get; set; }
		public double STOKHAR_NETDOVIZTUTAR { get; set; }
		public double STOKHAR_KURTL { get; set; }
		public DateTime VADE { get; set; }
		public int? SIPARISTIPI { get; set; }
		public String SIPARISEVRAKNO { get; set; }
		public DateTime SIPARISTARIHI { get; set; }
		public int? IRSALIYETIPINO { get; set; }
		public String IRSALIYETIP2 { get; set; }
		public String STOKCARIKOD { get; set; }
		public int? SUBE_NO { get; set; }
		public int? STOKHAR_CARINO { get; set; }
		public String KUR_KURSIMGE { get; set; }
		public String SATICIADI { get; set; }
		public String URETICIKODU { get; set; }
		public String DPKOD { get; set; }
		public String ENADI { get; set; }
		public String PKOD { get; set; }
		public String BELGENO { get; set; }
		public double IDNO { get; set; }
		public double kdvlitutar { get; set; }
		public string satirindirimler { get; set; } = "";
		public string dipindirimler { get; set; } = "";
		public string tumindirimler { get; set; } = "";

		public faturasatir ()
		{
		}
	}

	/// <summary>
	/// Holds the totals of one document. It has the same members and defaults as
	/// siparisbaslikDETAY, but the two are separate types, so values must be copied member by
	/// member between them.
	/// </summary>
	public class faturabaslik
	{
		public DateTime tarih { get; set; } = DateTime.Now;
		public String satici { get; set; }
		public String evrakno { get; set; }
		public double toplam { get; set; }
		public double indirimtoplam { get; set; }
		public double araatoplam { get; set; }
		public double vergitoplam { get; set; }
		public double geneltoplam { get; set; }
		public string turadi { get; set; }
		public DateTime vade { get; set; } = DateTime.Now;

		public faturabaslik ()
		{
		}
	}

	/// <summary>
	/// Both members are initialized, so a new fatura always has a header and an empty row list to
	/// add to. Either one can still be replaced with null through its setter.
	/// </summary>
	public class fatura
	{
		public faturabaslik baslik { get; set; } = new faturabaslik ();
		public List<faturasatir> satirlar { get; set; } = new List<faturasatir> ();
	}

	public class siparisbaslikDETAY
	{
		public DateTime tarih { get; set; } = DateTime.Now;
		public String satici { get; set; }
		public String evrakno { get; set; }
		public double toplam { get; set; }
		public double indirimtoplam { get; set; }
		public double araatoplam { get; set; }
		public double vergitoplam { get; set; }
		public double geneltoplam { get; set; }
		public string turadi { get; set; }
		public DateTime vade { get; set; } = DateTime.Now;

		public siparisbaslikDETAY ()
		{
		}
	}

	/// <summary>
	/// It carries the same row data as faturasatir but starts every string empty, every date at
	/// creation time and every nullable int at 0. It lacks SIPARISTIPI, SIPARISEVRAKNO,
	/// SIPARISTARIHI, IRSALIYETIPINO, IRSALIYETIP2 and BELGENO, so code copying from faturasatir
	/// cannot map those.
	/// </summary>
	public class siparisDETAYsatir
	{
		public String FINISHKOD { get; set; } = "";
		public String OEMNO { get; set; } = "";
		public String STOKADI { get; set; } = "";
		public String MARKA { get; set; } = "";
		public String MODEL { get; set; } = "";
		public String ANAGRUP { get; set; } = "";
		public String OZELKOD { get; set; } = "";
		public String BIRIM { get; set; } = "";
		public String BARKOD { get; set; } = "";
		public DateTime TARIH { get; set; } = DateTime.Now;
		public String TURADI { get; set; } = "";
		public String EVRAKNO { get; set; } = "";
		public double MIKTAR { get; set; }
		public double STOKHAR_TLBIRIMFIYATI { get; set; }
		public double STOKHAR_TLVERGI { get; set; }
		public double STOKHAR_TLTUTAR { get; set; }
		public double STOKHAR_INDIRIM1 { get; set; }
		public double STOKHAR_INDIRIM2 { get; set; }
		public double STOKHAR_INDIRIM3 { get; set; }
		public double STOKHAR_INDIRIM4 { get; set; }
		public double STOKHAR_INDIRIM5 { get; set; }
		public double STOKHAR_INDIRIM6 { get; set; }
		public double STOKHAR_INDIRIM7 { get; set; }
		public double STOKHAR_INDIRIM8 { get; set; }
		public double STOKHAR_DOVIZBIRIMFIYATI { get; set; }
		public double STOKHAR_DOVIZVERGI { get; set; }
		public double STOKHAR_DOVIZTUTAR { get; set; }
		public String IRSALIYEEVRAKNO { get; set; } = "";
		public DateTime STOKHAR_IRSTARIHI { get; set; } = DateTime.Now;
		public int? KDV { get; set; } = 0;
		public String STOKHAR_PARTI { get; set; } = "";
		public int? STOKHAR_BEDEN { get; set; } = 0;
		public int? STOKHAR_RENK { get; set; } = 0;
		public String SATIRACIKLMASI { get; set; } = "";
		public double STOKHAR_TOPLAMINDIRIM { get; set; }
		public double STOKHAR_MASRAF1 { get; set; }
		public double STOKHAR_MASRAF2 { get; set; }
		public double STOKHAR_TOPLAMMASRAF { get; set; }
		public double STOKHAR_DOVIZTOPLAMINDIRIM { get; set; }
		public double STOKHAR_DOVIZTOPLAMMASRAF { get; set; }
		public String STOKHAR_SAAT { get; set; } = "";
		public double STOKHAR_NETTLBIRIMFIYATI { get; set; }
		public double STOKHAR_NETDOVIZBIRIMFIYATI { get; set; }
		public double STOKHAR_NETTLTUTAR { get; set; }
		public double STOKHAR_NETDOVIZTUTAR { get; set; }
		public double STOKHAR_KURTL { get; set; }
		public DateTime VADE { get; set; } = DateTime.Now;
		public String STOKCARIKOD { get; set; } = "";
		public int? SUBE_NO { get; set; } = 0;
		public int? STOKHAR_CARINO { get; set; } = 0;
		public String KUR_KURSIMGE { get; set; } = "";
		public String SATICIADI { get; set; } = "";
		public String URETICIKODU { get; set; } = "";
		public String DPKOD { get; set; } = "";
		public String ENADI { get; set; } = "";
		public String PKOD { get; set; } = "";
		public double IDNO { get; set; }
		public double kdvlitutar { get; set; }
		public string satirindirimler { get; set; } = "";
		public string dipindirimler { get; set; } = "";
		public string tumindirimler { get; set; } = "";

		public siparisDETAYsatir ()
		{
		}
	}

	public class siparis
	{
		/// <summary>
		/// As in fatura, the header and row list exist from construction, so rows can be added
		/// without creating the list first.
		/// </summary>
		public siparisbaslikDETAY baslik { get; set; } = new siparisbaslikDETAY ();
		public List<siparisDETAYsatir> satirlar { get; set; } = new List<siparisDETAYsatir> ();
	}

	/// <summary>
	/// These static properties have no initializers. cari and the strings start null, tarih starts
	/// at DateTime.MinValue, and the numbers start at 0. Every assignment overwrites the one value
	/// seen by all code in the process.
	/// </summary>
	public static class gecis
	{
		public static cari cari { get; set; }
		public static String islemturu { get; set; }
		public static String islemdoviz { get; set; }
		public static DateTime tarih { get; set; }
		public static Double usd { get; set; }
		public static Double eur { get; set; }
		public static Double kurtl { get; set; }

		public static int fis { get; set; }

		public static string depokod { get; set; }
	}

	/// <summary>
	/// sonuc starts as the string "0" and ok as the integer 0. depolar starts as an empty list, so
	/// it can be enumerated before any warehouse is loaded.
	/// </summary>
	public class gkullanici
	{
		public string sonuc { get; set; } = "0";
		public string adi { get; set; } = "";
		public string sifre { get; set; } = "";
		public string depokod { get; set; } = "MERKEZ";
		public int alisfiyati { get; set; } = 1;
		public int ok { get; set; } = 0;
		public string faturaseri { get; set; } = "";
		public string irsaliyeseri { get; set; } = "";
		public List<depo> depolar { get; set; } = new List<depo> ();
		public int depono { get; set; } = 1;
		public int eksisatis { get; set; } = 0;
		public bool satici { get; set; } = false;
		public int kayitlimi { get; set; } = 0;
	}

	/// <summary>
	/// Every numeric column here is a string, so callers must format values before storing them and
	/// parse them to compute with them.
	/// </summary>
	public class harekettablo
	{
		public String barkod { get; set; }
		public String aciklama { get; set; }
		public String miktar { get; set; }
		public String fiyat { get; set; }
		public String tutar { get; set; }
		public String dovizfiyat { get; set; }
		public String doviztutar { get; set; }
		public String doviz { get; set; }
		public string satiraciklama { get; set; } = "";
		public String sira { get; set; }
		public String hepsitutar { get; set; }
		public string indirimyazi { get; set; }
	}

	public class kasa
	{
		public int kasano { get; set; }
		public String kasakodu { get; set; }

		public kasa ()
		{
			kasano = 0;
			kasakodu = "";
		}
	}

	public class kur
	{
		public double EUR { get; set; }
		public double USD { get; set; }

		/// <summary>
		/// The EUR and USD rates both start at 1 rather than 0. An amount multiplied or divided by
		/// a rate before real rates arrive is then left unchanged.
		/// </summary>
		public kur ()
		{
			EUR = 1;
			USD = 1;
		}
	}

	/// <summary>
	/// There are no initializers in this class. Nullable ints and BARKOD and ADI start null, and
	/// TARIH starts at DateTime.MinValue.
	/// </summary>
	public class okutmasatir
	{
		public double OKUTULAN { get; set; }
		public int? NOSU { get; set; }
		public DateTime TARIH { get; set; }
		public int? TUR { get; set; }
		public double MIKTAR { get; set; }
		public String BARKOD { get; set; }
		public String ADI { get; set; }
		public int? BARKODNO { get; set; }
		public int? STOKNO { get; set; }
		public double KALAN { get; set; }
		public double FATURAEDILEN { get; set; }
		public double IDNO { get; set; }
	}

	public class siparisbaslik
	{
		public DateTime tarih { get; set; }
		public string evrak { get; set; }
		public string cariadi { get; set; }
		public int carino { get; set; }
		public string depokod { get; set; }
		public Int64 idno { get; set; }
		public string evrakseri { get; set; }
		public string evraksira { get; set; }
		public string carikod { get; set; }
	}

	/// <summary>
	/// Besides the stored fields, this class exposes read-only text and image properties. They
	/// depend on fiyatlistesi and on the static genelayar values.
	/// </summary>
	public class stok
	{
		public int? STOKNO { get; set; }
		public String KOD { get; set; }
		public String ANABARKOD { get; set; }
		public String ADI { get; set; }
		public int? BARKODNO { get; set; }
		public String BARKOD { get; set; }
		public String BIRIM { get; set; }
		public String DEPARTMAN { get; set; }
		public int KDV { get; set; }
		public double KALAN { get; set; } = 0;
		public String PKOD { get; set; }
		public String DPKOD { get; set; }
		public String URETICIKODU { get; set; }
		public int? FIYATNO { get; set; }
		public String FIYATCINS { get; set; }
		public Double FIYAT { get; set; }
		public String FIYATKUR { get; set; }
		public String FIYATKDV { get; set; }
		/// <summary>
		/// The constructor creates this list, so it is empty rather than null on a new stok.
		/// </summary>
		public List<stokfiyat> fiyatlar { get; set; }
		public double gecicimiktar { get; set; } = 0;
		public double gecicifiyat { get; set; } = 0;
		public double depokalan { get; set; } = 0;
		/// <summary>
		/// This is the only count that starts at 1 instead of 0. The constructor leaves it at its
		/// initializer value.
		/// </summary>
		public double hareketadet { get; set; } = 1;
		/// <summary>
		/// Nothing here assigns this. Indirim and fiyatyazi dereference it without a check, so it
		/// must be set before either is used.
		/// </summary>
		public TSatisFiyatiDonus fiyatlistesi { get; set; }

		/// <summary>
		/// Appends "+" and the value for each of ind1 to ind4 that is above zero, and skips zero or
		/// negative ones. With ind1 = 10, ind2 = 5 and the others 0, s becomes "+10+5".
		/// </summary>
		string Indirim ()
		{
			string s = "";

			if (fiyatlistesi.ind1 > 0)
				s += "+" + fiyatlistesi.ind1.ToString();
			if (fiyatlistesi.ind2 > 0)
				s += "+" + fiyatlistesi.ind2.ToString();
			if (fiyatlistesi.ind3 > 0)
				s += "+" + fiyatlistesi.ind3.ToString();
			if (fiyatlistesi.ind4 > 0)
				s += "+" + fiyatlistesi.ind4.ToString();

			// When no value was above zero, this returns an empty string, so callers add no
			// discount text at all. Otherwise "+10+5" with netfiyat 85.5 becomes " %+10+5 Net
			// Fiyat:85.50". N2 formatting follows the current culture, so the separators vary by
			// device.
			if (s.Length > 0) {
				s = " %" + s + " Net Fiyat:" + String.Format ("{0:N2}", fiyatlistesi.netfiyat);
			}

			return s;
		}

		/// <summary>
		/// The three zero assignments repeat the initializers. STOKNO is set to 0 here, so a new
		/// stok is never null in STOKNO.
		/// </summary>
		public stok ()
		{
			fiyatlar = new List<stokfiyat> ();

			this.gecicimiktar = 0;
			this.gecicifiyat = 0;
			this.depokalan = 0;
			this.STOKNO = 0;
			this.KALAN = 0;
		}

		/// <summary>
		/// Builds a list-price line with the Indirim text, then a second line with
		/// fiyatlistesi.kdvdahil, both formatted N2. A third line with KALAN is added only while
		/// genelayar.stokmiktaruyari is true, so the text changes when that static setting changes.
		/// </summary>
		public string fiyatyazi {
			get {
				string s = "Liste Fiyatı: " + String.Format ("{0:N2}", fiyatlistesi.fiyat) + " " + Indirim () + "\nKDV'li: " + String.Format ("{0:N2}", fiyatlistesi.kdvdahil);

				if (genelayar.stokmiktaruyari) {
					s = s + "\nKalan: " + KALAN.ToString ();
				}

				return s;

			}
		}

		/// <summary>
		/// If either value is null it contributes nothing, so a stok with only KOD set shows " | "
		/// followed by the code.
		/// </summary>
		public string kodlar {
			get {
				return BARKOD + " | " + KOD;
			}
		}

		public string gruplar {
			get {
				return DEPARTMAN;
			}
		}

		/// <summary>
		/// Each read builds a new UriImageSource, so two reads never return the same object.
		/// </summary>
		public UriImageSource resimyol2 {
			get{
				UriImageSource u = new UriImageSource ();
				// genelayar.url is used as a prefix with nothing added, so it must already end
				// where "resim.ashx" belongs. If STOKNO is null, Nullable ToString gives an empty
				// string and the query ends in "id=".
				u.Uri = new Uri (genelayar.url + "resim.ashx?id=" + STOKNO.ToString ());
				u.CachingEnabled = true;
				// The cache validity is ten minutes: hours 0, minutes 10, seconds 0.
				u.CacheValidity = new TimeSpan (0, 10, 0);
				return u;
			}
		}
	}

	public class stokfiyat
	{
		public int fiyatno { get; set; }
		public String cins { get; set; }
		public double fiyat { get; set; }
		public String kur { get; set; }
		public String kdv { get; set; }

		/// <summary>
		/// The defaults are fiyatno 0, price 0 and the fixed strings shown, so an unfilled
		/// stokfiyat still has non-null text for cins, kur and kdv.
		/// </summary>
		public stokfiyat ()
		{
			this.fiyatno = 0;
			this.cins = "SATIŞ";
			this.fiyat = 0;
			this.kur = "TL";
			this.kdv = "HARİÇ";
		}
	}

	/// <summary>
	/// Strings start empty and SIRANO starts at 0 rather than null. The doubles start at 0 and
	/// TARIH at the moment of creation.
	/// </summary>
	public class stokhareket
	{
		public DateTime TARIH { get; set; } = DateTime.Now;
		public string TIPI { get; set; } = "";
		public string EVRAKNO { get; set; } = "";
		public int? SIRANO { get; set; } = 0;
		public double MIKTAR { get; set; }
		public double BIRIMFIYATI { get; set; }
		public double TUTAR { get; set; }
		public double INDIRIM1 { get; set; }
		public double INDIRIM2 { get; set; }
		public double INDIRIM3 { get; set; }
		public double INDIRIM4 { get; set; }
		public double INDIRIM5 { get; set; }
		public double INDIRIM6 { get; set; }
		public double INDIRIM7 { get; set; }
		public double INDIRIM8 { get; set; }
		public double NETBIRIMFIYAT { get; set; }
		public double NETTUTAR { get; set; }
		public double VERGITUTAR { get; set; }
		public double INDIRIMTOPLAM { get; set; }
		public string CARIKOD { get; set; } = "";
		public string CARIADI { get; set; } = "";
		public double kdvlitutar { get; set; }
		public string indirimyazi { get; set; } = "";
	}

	/// <summary>
	/// All three strings start empty, so a new yetki can be compared or shown without null checks.
	/// </summary>
	public class yetki
	{
		public string adi { get; set; } = "";
		public string sifre { get; set; } = "";
		public string bolum { get; set; } = "";
	}


}
