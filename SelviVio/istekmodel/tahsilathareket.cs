/*
 * Wraps a tahsilatgir object with credentials from genelayar for JSON serialization.
 */
using SelviVio.tahsilat;
namespace SelviVio.istekmodel
{
    public class tahsilathareket
    {
        public kullanici kullanici { get; set; }
        public tahsilatgir tahsilat { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// tahsilat stays null until the caller assigns it, and Newtonsoft.Json writes it as null
        /// by default.
        /// </summary>
        public tahsilathareket()
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
        }
    }
}
