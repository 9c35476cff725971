/*
 * Builds the account search request from credentials in genelayar, the search text and the
 * caller's serbestara flag; toJson turns it into JSON.
 */
namespace SelviVio.istekmodel
{
    public class caribul
    {
        public kullanici kullanici { get; set; }
        public string ara { get; set; }
        public bool serbestara { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public caribul(string _ara,bool _serbestara)
        {
            // depono is not set here, so it keeps the kullanici default of 1.
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            ara = _ara;
            serbestara = _serbestara;
        }
    }
}
