/*
 * Builds a request for one stock item by its stokno, with credentials copied from genelayar;
 * toJson turns it into JSON.
 */
namespace SelviVio.istekmodel
{
    public class stokekstre
    {
        public kullanici kullanici { get; set; }
        public int stokno { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public stokekstre(int _stokno)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            this.stokno = _stokno;
        }

    }
}
