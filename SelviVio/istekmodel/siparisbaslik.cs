/*
 * Builds a request carrying credentials from genelayar and the siparisturu number passed to the
 * constructor, serialized as JSON by toJson.
 */
namespace SelviVio.istekmodel
{
    public class siparisbaslik
    {
        public kullanici kullanici { get; set; }
        public int siparisturu { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public siparisbaslik(int turu)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            this.siparisturu = turu;
        }
    }
}
