/*
 * The credentials block embedded in each request: name, password, a depot defaulting to 1, and a
 * serialkey read from genelayar whenever an instance is created.
 */
namespace SelviVio.istekmodel
{
    public class kullanici
    {
        public string adi { get; set; }
        public string sifre { get; set; }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public int depono { get; set; } = 1;
        public string serialkey { get; set; } = SelviVio.genelayar.serialkey;
        public kullanici()
        {
            adi = "";
            sifre = "";
        }
    }
}
