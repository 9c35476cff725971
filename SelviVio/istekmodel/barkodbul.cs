/*
 * Builds the barcode search request from the search text and the user's name, password and depot
 * held in genelayar; toJson serializes it.
 */
namespace SelviVio.istekmodel
{
    public class barkodbul
    {
        public kullanici kullanici { get; set; }
        public string ara { get; set; }
        public bool serbestara { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public int carino { get; set; }
        public barkodbul(string _ara)
        {
            ara = _ara;
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            // Replaces the kullanici default depot of 1 with the depot held in
            // genelayar.kullanici.
            this.kullanici.depono=genelayar.kullanici.depono;
            serbestara = false;
            this.carino = 0;
        }
    }
}
