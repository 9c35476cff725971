/*
 * Builds a dated request with credentials from genelayar, serialized by toJson.
 */
using System;

namespace SelviVio.istekmodel
{
    public class kur
    {
        public kullanici kullanici { get; set; }
        public DateTime tarih { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public kur(DateTime _tarih)
        {
            // Date drops the time part, so a value of 14:30 becomes midnight of that same day.
            tarih = _tarih.Date;
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
        }

    }
}
