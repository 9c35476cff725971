/*
 * Builds the main menu entries once, in a static constructor, into menulist.
 */
using System.Collections.ObjectModel;

namespace SelviVio
{
    public class menudata
    {
       public static ObservableCollection<anamenu> menulist;
       static menudata()
       {
           // Entries keep the order in which they are added, which is not id order: Ayarlar is
           // sixth in the list but has id 2.
           ObservableCollection<anamenu> menulist = new ObservableCollection<anamenu>();
           menulist.Add(new anamenu { adi = "Sipariş Sevk", resim = "sevk.png", id = 0 });
           menulist.Add(new anamenu { adi = "Sipariş Kabul", resim = "kabul.png", id = 1 });
           menulist.Add(new anamenu { adi = "Cari Listesi", resim = "cari.png", id = 6 });
           menulist.Add(new anamenu { adi = "Hareket Girişi", resim = "hareket.png", id = 4 });
           menulist.Add(new anamenu { adi = "Tahsilat Girişi", resim = "tahsilat.png", id = 5 });
           menulist.Add(new anamenu { adi = "Ayarlar", resim = "ayar.png", id = 2 });
           
           
           // The list is built in a local variable and assigned to the static field only once it
           // is complete.
           menudata.menulist = menulist;
               
       }
    }
}
