/*
 * Builds a request that pairs credentials copied from genelayar with an account number; toJson
 * serializes both, and depono keeps the kullanici default of 1.
 */
namespace SelviVio.istekmodel
{
    public class ekstre
    {
        public kullanici kullanici { get; set; }
        public int carino { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public ekstre(int _carino)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            this.carino = _carino;
        }

    }
}
