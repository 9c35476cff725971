/*
 * Builds a request for one invoice's details from credentials in genelayar and the invoice's
 * sirano as a long, serialized by toJson with Newtonsoft.Json.
 */
namespace SelviVio.istekmodel
{
    public class faturadetayistek
    {
        public kullanici kullanici { get; set; }
        public long sirano { get; set; }
        public faturadetayistek(long _sirano)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            this.sirano = _sirano;
        }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
