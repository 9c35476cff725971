/*
 * Holds the app settings, saves and loads them as one JSON string through the platform IBilgi
 * service at the path yol, and mirrors every value into the static genelayar fields. Yukle puts
 * stored values on the instance and then copies the instance into genelayar, so genelayar reflects
 * the last load. AyarSakla copies genelayar back into an instance and saves it. EvrakArtir
 * advances one document counter by reloading, incrementing, saving and reloading.
 */
using System;
using SelviVio.bilgi;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace SelviVio
{
    public class ayar
    {

        public string url { get; set; }
        public string yol { get; set; }
        public string barkodayraci { get; set; }
        public int satirbasamak { get; set; }
        public int tutarbasamak { get; set; }

        /// <summary>
        /// Each document kind has a series prefix and a running number; the constructor starts
        /// every number at 1 and EvrakArtir advances them.
        /// </summary>
        public string cikisevrakseri { get; set; }
        public int cikisevraksira { get; set; }
        public string girisevrakseri { get; set; }
        public int girisevraksira { get; set; }
        public string tahsilatseri { get; set; }
        public int tahsilatsira { get; set; }
        public string siparisseri { get; set; }
        public int siparissira { get; set; }

        public bool sakla { get; set; }
        public string kullaniciadi { get; set; } = "";
        public string kullanicisifre { get; set; } = "";
        public string serialkey { get; set; } = "";
        public bool stokmiktaruyari { get; set; }

        /// <summary>
        /// Reloading first makes the increment start from the stored value rather than a stale
        /// in-memory one, and the last Yukle pushes the new number into genelayar; for example, a
        /// stored tahsilatsira of 5 becomes 6 in storage and in genelayar.tahsilatsira.
        /// </summary>
        void TahsilatArtir()
        {
            this.Yukle();
            this.tahsilatsira = this.tahsilatsira + 1;
            this.Kaydet();
            this.Yukle();
        }

        void SiparisArtir()
        {
            this.Yukle();
            this.siparissira = this.siparissira + 1;
            this.Kaydet();
            this.Yukle();
        }

        void SatisArtir()
        {
            this.Yukle();
            this.cikisevraksira = this.cikisevraksira + 1;
            this.Kaydet();
            this.Yukle();

        }

        void AlisArtir()
        {
            this.Yukle();
            this.girisevraksira = this.girisevraksira + 1;
            this.Kaydet();
            this.Yukle();
        }

        /// <summary>
        /// Exact matches for "Tahsilat" and "Siparis Alis" are checked first. Any other name for
        /// which Util.SatisMi returns true advances cikisevraksira, and every remaining name,
        /// including unrecognized ones, advances girisevraksira.
        /// </summary>
        public void EvrakArtir(string adi)
        {
            if (adi == "Tahsilat")
            {
                this.TahsilatArtir();
            }
            else if (adi == "Siparis Alis")
            {
                this.SiparisArtir();
            }
            else if (Util.SatisMi(adi))
            {
                this.SatisArtir();
            }
            else
            {
                this.AlisArtir();
            }
        }
                  
        public ayar()
        {
            // The storage path comes from the platform implementation of IBilgi, so constructing
            // an ayar needs that service registered.
            yol = DependencyService.Get<IBilgi>().GetYol();
            // These defaults stand when Yukle finds no stored JSON; sakla and stokmiktaruyari stay
            // false.
            url = "http://192.168.1.115:1001/istek/";
            barkodayraci = "*";
            satirbasamak = 2;
            tutarbasamak = 2;
            cikisevrakseri = "CE";
            cikisevraksira = 1;
            girisevrakseri = "GE";
            girisevraksira = 1;
            tahsilatseri = "T";
            siparissira  = 1;
            siparisseri  = "SIP";
            tahsilatsira  = 1;

        }

        public  void Kaydet()
        {    
            // Serializes every public property, including yol, the user name, password and
            // serialkey, into one JSON string.
            string jsonstring = JsonConvert.SerializeObject(this);
            DependencyService.Get<IBilgi>().Kaydet(yol, jsonstring);
        }

        public void Yukle()
        {
             string gelenjson =  DependencyService.Get<IBilgi>().Yukle(yol);
             // On an empty result the instance keeps its current values, such as the constructor
             // defaults, and those are still published to genelayar below.
             if (gelenjson != string.Empty)
             {
                 ayar ai = JsonConvert.DeserializeObject<ayar>(gelenjson);
                 this.url = ai.url;
                 // yol is also taken from the stored JSON, so later Kaydet calls write to the
                 // stored path rather than the one the constructor obtained.
                 this.yol = ai.yol;
                 this.satirbasamak = ai.satirbasamak;
                 this.tutarbasamak = ai.tutarbasamak;
                 this.barkodayraci = ai.barkodayraci;
                 this.cikisevrakseri = ai.cikisevrakseri;
                 this.cikisevraksira = ai.cikisevraksira;
                 this.girisevrakseri = ai.girisevrakseri;
                 this.girisevraksira = ai.girisevraksira;
                 this.tahsilatseri = ai.tahsilatseri;
                 this.tahsilatsira = ai.tahsilatsira;
                 this.siparisseri = ai.siparisseri;
                 this.siparissira = ai.siparissira;
                 this.sakla = ai.sakla;
                 this.kullaniciadi = ai.kullaniciadi;
                 this.kullanicisifre = ai.kullanicisifre;
                 this.serialkey = ai.serialkey;
                 this.stokmiktaruyari = ai.stokmiktaruyari;
                 ai = null;
             }

             // This runs whether or not anything was loaded, so after Yukle genelayar matches this
             // instance.
             genelayar.url = this.url;
             genelayar.yol = this.yol;
             genelayar.barkodayraci = this.barkodayraci;
             genelayar.satirbasamak = this.satirbasamak;
             genelayar.tutarbasamak = this.tutarbasamak;
             genelayar.cikisevrakseri = this.cikisevrakseri;
             genelayar.cikisevraksira = this.cikisevraksira;
             genelayar.girisevrakseri = this.girisevrakseri;
             genelayar.girisevraksira = this.girisevraksira;
             genelayar.tahsilatseri = this.tahsilatseri;
             genelayar.tahsilatsira = this.tahsilatsira;
             genelayar.siparisseri = this.siparisseri;
             genelayar.siparissira = this.siparissira;
             genelayar.sakla = this.sakla;
             genelayar.kullaniciadi = this.kullaniciadi;
             genelayar.kullanicisifre = this.kullanicisifre;
             genelayar.serialkey = this.serialkey;
             genelayar.stokmiktaruyari = this.stokmiktaruyari;
        }

        public void AyarSakla()
        {        
            this.url = genelayar.url;
            this.yol = genelayar.yol;
            this.satirbasamak = genelayar.satirbasamak;
            this.tutarbasamak = genelayar.tutarbasamak;
            this.barkodayraci = genelayar.barkodayraci;
            this.cikisevrakseri = genelayar.cikisevrakseri;
            this.cikisevraksira = genelayar.cikisevraksira;
            this.girisevrakseri = genelayar.girisevrakseri;
            this.girisevraksira = genelayar.girisevraksira;
            this.tahsilatseri = genelayar.tahsilatseri;
            this.tahsilatsira = genelayar.tahsilatsira;
            this.siparisseri = genelayar.siparisseri;
            this.siparissira = genelayar.siparissira;
            this.sakla = genelayar.sakla;
            this.kullaniciadi = genelayar.kullaniciadi;
            this.kullanicisifre = genelayar.kullanicisifre;
            this.stokmiktaruyari = genelayar.stokmiktaruyari;

            // A blank serial key gets a new GUID, written to genelayar before the copy so the
            // static field and the saved JSON hold the same value; a non-empty key is kept across
            // saves.
            if (genelayar.serialkey == "")
            {
                genelayar.serialkey = Guid.NewGuid().ToString();              
            }

            this.serialkey = genelayar.serialkey;
            this.Kaydet();
               

        }


    }
}
