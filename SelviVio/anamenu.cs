/*
 * Menu entry holding a display name, an image file name and a numeric id.
 */
namespace SelviVio
{
    public class anamenu
    {
        public string adi { get; set; }
        public string resim { get; set; }
        public int id { get; set; }

        public anamenu()
        {
            id = 0;
            adi = "";
            resim = "";
        }
    }
}
