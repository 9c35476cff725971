/*
 * Pairs credentials with a new model.cari to be filled and serialized.
 */
namespace SelviVio.istekmodel
{
    public class carikaydet
    {
        /// <summary>
        /// The initializer runs for each new instance and takes the password from
        /// genelayar.kullanici.sifre.
        /// </summary>
        public kullanici kullanici { get; set; } = new kullanici() {adi= genelayar.kullaniciadi, sifre= genelayar.kullanici.sifre,serialkey=genelayar.serialkey };
        public SelviVio.model.cari cari { get; set; } = new model.cari();
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

    }
}
