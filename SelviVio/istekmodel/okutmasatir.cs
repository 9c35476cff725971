/*
 * Builds a request that pairs credentials from genelayar with one long idno; toJson serializes
 * both, and depono keeps the kullanici default of 1.
 */
namespace SelviVio.istekmodel
{
    public class okutmasatir
    {
        public kullanici kullanici { get; set; }
        public long idno { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public okutmasatir(long _idno)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            idno = _idno;
        }
    }
}
