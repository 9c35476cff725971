/*
 * Wraps an invoice with credentials from genelayar so that it can be sent as JSON.
 */
using SelviVio.hareket;
namespace SelviVio.istekmodel
{
    public class faturaharaket
    {
        public kullanici kullanici { get; set; }
        public hareket.fatura fatura { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// fatura is left null here, so the caller must assign it before toJson; otherwise it is
        /// written as null.
        /// </summary>
        public faturaharaket()
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
        }
    }
}
