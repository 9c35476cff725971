/*
 * Builds a request that sends a list of model.okutmasatir rows with credentials from genelayar,
 * serialized by toJson.
 */
using System.Collections.Generic;
using SelviVio.model;
namespace SelviVio.istekmodel
{
    public class siparisgonder
    {
        public kullanici kullanici { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public List<SelviVio.model.okutmasatir> satirlar { get; set; }
        public siparisgonder(List<SelviVio.model.okutmasatir> _satirlar)
        {
            kullanici = new kullanici();
            this.kullanici.adi = genelayar.kullaniciadi;
            this.kullanici.sifre = genelayar.kullanicisifre;
            // Stores the caller's list reference, so rows added or changed after construction
            // still appear in the toJson output.
            satirlar = _satirlar;

        }
    }
}
