/*
 * Shows a details page for one `cari` record. The constructor keeps the record and uses its `ADI`
 * as the page title. It then builds a fixed, ordered list of label/value rows from the record's
 * fields and binds that list to the `listviewekstre` list view.
 */
using SelviVio.model;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class caridetay : ContentPage
    {
        /// <summary>
        /// Record given to the constructor; `ListeEkle` reads every row value from it.
        /// </summary>
        cari s;
        
        ObservableCollection<digerbilgiler> liste = new ObservableCollection<digerbilgiler>();
        public caridetay(cari _c)
        {
            // `InitializeComponent` must run first so `listviewekstre` exists when `ListeEkle`
            // assigns its `ItemsSource`.
            InitializeComponent();
            s = _c;
            Title = s.ADI;
            ListeEkle();
        }
        void ListeEkle()
        {
            // `N2` gives grouping separators and two decimals in the current culture, e.g. 1234.5
            // becomes "1,234.50" under en-US.
            liste.Add(new digerbilgiler { adi =  "Borç",deger=string.Format("{0:N2}",s.TLBORC) });
            liste.Add(new digerbilgiler { adi = "Alacak", deger = string.Format("{0:N2}", s.TLALACAK) });
            // The `DURUM` text is appended after the formatted balance, separated by one space.
            liste.Add(new digerbilgiler { adi = "Bakiye", deger = string.Format("{0:N2}", s.B_TLBAKIYE) + " " + s.DURUM });
            liste.Add(new digerbilgiler { adi = "Vade (Gün)", deger = s.VADE.ToString() });
            liste.Add(new digerbilgiler { adi = "İndirim %", deger = s.INDIRIMORAN.ToString() });
            liste.Add(new digerbilgiler { adi = "FiyatNo", deger = s.FIYATNO.ToString() });
            liste.Add(new digerbilgiler { adi = "Risk Limiti", deger = string.Format("{0:N2}", s.RISKLIMITI) });
            liste.Add(new digerbilgiler { adi = "Kredi Limiti", deger = string.Format("{0:N2}", s.KREDILIMITI) });
            liste.Add(new digerbilgiler { adi = "Yetkili", deger = s.YETKILI });
            liste.Add(new digerbilgiler { adi = "Satıcısı", deger = s.SATICIADI });

            liste.Add(new digerbilgiler { adi = "Telefon", deger = s.TEL1 });
            // Both phone numbers get the same "Telefon" label; string fields are shown exactly as
            // stored.
            liste.Add(new digerbilgiler { adi = "Telefon", deger = s.TEL2 });
            liste.Add(new digerbilgiler { adi = "GSM", deger = s.GSM });
            liste.Add(new digerbilgiler { adi = "EPosta", deger = s.EMAIL });
            listviewekstre.ItemsSource = liste;
            
        }
    }
}
