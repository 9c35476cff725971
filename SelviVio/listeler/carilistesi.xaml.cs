/*
 * Searches account records (cari) and shows them in a ListView. When the search box is completed,
 * demo mode loads built-in sample data; otherwise the trimmed text is posted to "caribul.ashx"
 * through the shared postdata helper. The deserialized collection is stored in liste, bound to the
 * list, and its count is shown in lblbilgi. The select button reads the chosen row and raises
 * cariGeri with its KOD. Context actions open other pages for a row's record, and the add button
 * opens a form only after a permission check.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;
using System.Threading.Tasks;
using SelviVio.model;
using SelviVio.kartlar;
using System.Collections.ObjectModel;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class carilistesi : ContentPage
    {
        /// <summary>
        /// Current results. It is null until the first search, and each successful search replaces
        /// it with a new collection that becomes the ListView source.
        /// </summary>
        ObservableCollection<cari> liste;
        /// <summary>
        /// One request helper is reused for every search, and its hata and hatamesaj values are
        /// read after each Yap call.
        /// </summary>
        private readonly postdata p = new postdata();
        /// <summary>
        /// tusgoster shows or hides the select button, so the page can act either as a plain list
        /// or as a picker that reports a code through cariGeri.
        /// </summary>
        public carilistesi(bool tusgoster = true)
        {
            InitializeComponent();
            bntCariSec.IsVisible = tusgoster;
         
        }
        void DemoCariBul()
        {
            // Four sample records in the same JSON shape as a server response, so demo mode runs
            // through the same deserialization and binding.
            string json = " [{  \t\"CARINO\": 4002,  \t\"KOD\": \"36455\",  \t\"ADI\": \"DEMO FİRMA BİR\",  \t\"B_TLBAKIYE\": 6943.49,  \t\"DURUM\": \"B\",  \t\"B_DOVIZBAKIYE\": 6943.49,  \t\"KUR\": \"TL\",  \t\"OZELKOD\": \"PERAKENDE\",  \t\"IL\": \"İSTANBUL\",  \t\"ULKE_ADI\": \"TURKEY\",  \t\"TLBAKIYE\": 6943.49,  \t\"TLD\": \"B\",  \t\"USDBAKIYE\": 0.0,  \t\"USDD\": \" \",  \t\"EURBAKIYE\": 0.0,  \t\"EURD\": \" \",  \t\"KOD1\": \"\",  \t\"KOD2\": \"\",  \t\"KOD3\": \"\",  \t\"KOD4\": \"\",  \t\"KOD5\": \"\",  \t\"TEL1\": \"0000 000 00 01\",  \t\"TEL2\": \"\",  \t\"ILCE\": \"BAŞAKŞEHİR\",  \t\"GSM\": \"\",  \t\"EMAIL\": \"\",  \t\"YETKILI\": \"DEMO YETKİLİ\",  \t\"RISKLIMITI\": 0.0,  \t\"KREDILIMITI\": 0.0,  \t\"INDIRIMORAN\": 0.0,  \t\"SATICIADI\": \" SATICI YOK\",  \t\"VADE\": 45,  \t\"FIYATNO\": 1  },  {  \t\"CARINO\": 3455,  \t\"KOD\": \"3455\",  \t\"ADI\": \"DEMO FİRMA İKİ\",  \t\"B_TLBAKIYE\": -0.069999999999936335,  \t\"DURUM\": \"A\",  \t\"B_DOVIZBAKIYE\": -0.069999999999936335,  \t\"KUR\": \"TL\",  \t\"OZELKOD\": \" \",  \t\"IL\": \"ÇANKIRI\",  \t\"ULKE_ADI\": \"TURKEY\",  \t\"TLBAKIYE\": -0.069999999999993179,  \t\"TLD\": \"A\",  \t\"USDBAKIYE\": 0.0,  \t\"USDD\": \" \",  \t\"EURBAKIYE\": 0.0,  \t\"EURD\": \" \",  \t\"KOD1\": \"\",  \t\"KOD2\": \"\",  \t\"KOD3\": \"\",  \t\"KOD4\": \"\",  \t\"KOD5\": \"\",  \t\"TEL1\": \"0000 000 00 02\",  \t\"TEL2\": \"\",  \t\"ILCE\": \"\",  \t\"GSM\": \"DEMO-0500 000 00 01\",  \t\"EMAIL\": \"demo-0500 000 00 02\",  \t\"YETKILI\": \"\",  \t\"RISKLIMITI\": 0.0,  \t\"KREDILIMITI\": 0.0,  \t\"INDIRIMORAN\": 0.0,  \t\"SATICIADI\": \"SATICI A\",  \t\"VADE\": 120,  \t\"FIYATNO\": 1  },  {  \t\"CARINO\": 3871,  \t\"KOD\": \"34455\",  \t\"ADI\": \"DEMO FİRMA ÜÇ\",  \t\"B_TLBAKIYE\": -2847.8400000000256,  \t\"DURUM\": \"A\",  \t\"B_DOVIZBAKIYE\": -16671.670000000027,  \t\"KUR\": \"TL\",  \t\"OZELKOD\": \" \",  \t\"IL\": \"İSTANBUL\",  \t\"ULKE_ADI\": \"TURKEY\",  \t\"TLBAKIYE\": -16671.670000000002,  \t\"TLD\": \"A\",  \t\"USDBAKIYE\": 0.0,  \t\"USDD\": \" \",  \t\"EURBAKIYE\": 0.0,  \t\"EURD\": \" \",  \t\"KOD1\": \"\",  \t\"KOD2\": \"\",  \t\"KOD3\": \"\",  \t\"KOD4\": \"\",  \t\"KOD5\": \"\",  \t\"TEL1\": \"0000003\",  \t\"TEL2\": \"0000004\",  \t\"ILCE\": \"ESENYURT\",  \t\"GSM\": \"\",  \t\"EMAIL\": \"\",  \t\"YETKILI\": \"\",  \t\"RISKLIMITI\": 0.0,  \t\"KREDILIMITI\": 0.0,  \t\"INDIRIMORAN\": 0.0,  \t\"SATICIADI\": \"SATICI B\",  \t\"VADE\": 120,  \t\"FIYATNO\": 1  },  {  \t\"CARINO\": 2455,  \t\"KOD\": \"2455\",  \t\"ADI\": \"DEMO FİRMA DÖRT\",  \t\"B_TLBAKIYE\": -9.2900000000081491,  \t\"DURUM\": \"A\",  \t\"B_DOVIZBAKIYE\": -9.2900000000081491,  \t\"KUR\": \"TL\",  \t\"OZELKOD\": \"TOPTAN\",  \t\"IL\": \"ERZİNCAN\",  \t\"ULKE_ADI\": \"TURKEY\",  \t\"TLBAKIYE\": -9.2900000000017826,  \t\"TLD\": \"A\",  \t\"USDBAKIYE\": 0.0,  \t\"USDD\": \" \",  \t\"EURBAKIYE\": 0.0,  \t\"EURD\": \" \",  \t\"KOD1\": null,  \t\"KOD2\": null,  \t\"KOD3\": null,  \t\"KOD4\": null,  \t\"KOD5\": null,  \t\"TEL1\": \"0000 0000005\",  \t\"TEL2\": \"000 00 06\",  \t\"ILCE\": null,  \t\"GSM\": \"0500 0000003\",  \t\"EMAIL\": \"0500 000 00 04\",  \t\"YETKILI\": null,  \t\"RISKLIMITI\": 0.0,  \t\"KREDILIMITI\": 0.0,  \t\"INDIRIMORAN\": 0.0,  \t\"SATICIADI\": \"SATICI A\",  \t\"VADE\": 0,  \t\"FIYATNO\": 1  }] ";
            liste = JsonConvert.DeserializeObject<ObservableCollection<cari>>(json);
            ListViewCariler.ItemsSource = liste;
            // With the four sample records this reads "Ara: (4)".
            lblbilgi.Text = "Ara: ("+liste.Count.ToString()+")";
        }
        void CalisanGoster(bool goster)
        {
            // Marshalled to the main thread because CariBul calls this after an await.
            Device.BeginInvokeOnMainThread(() =>
            {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });
        }
        async Task CariBul()
        {

            // The label is reset to plain "Ara", and the count is appended again only after a
            // successful search.
            lblbilgi.Text = "Ara";

            // A blank or all-whitespace query does nothing: no request is sent and the current
            // list stays.
            if (txtara.Text.Trim() != "")
            {

                // Clearing empties the visible list at once while the request runs, and it stays
                // empty if the request fails.
                if (liste != null)
                    liste.Clear();
                CalisanGoster(true);
                IsBusy = true;
                string sonuc;
                string istek = new istekmodel.caribul(txtara.Text.Trim(),true).toJson();
                
                sonuc = await p.Yap("caribul.ashx", istek);
                // hata is checked before deserializing, so error text is never parsed as JSON.
                if (p.hata == false)
                {
                    liste = JsonConvert.DeserializeObject<ObservableCollection<cari>>(sonuc);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // ItemsSource must be set again because liste now refers to a new
                        // collection.
                        ListViewCariler.ItemsSource = liste;
                        // A JSON "null" response deserializes to null, so the count label is
                        // skipped in that case.
                        if (liste != null)
                            lblbilgi.Text = "Ara: (" + liste.Count.ToString() + ")";
                    });
                }
                else
                {
                    await DisplayAlert("Hata", p.hatamesaj, "Tamam");
                }
                // The busy flag and spinner are reset on both paths, and only after any error
                // alert has been dismissed.
                IsBusy = false;
                CalisanGoster(false);
            }
        }
        async void txtara_Completed(object sender, EventArgs e)
        {
            if (genelayar.demo)
            {
                DemoCariBul();
            }
            else
            {
                await CariBul();
            }
        }
        /// <summary>
        /// Subscribers receive the selected record's KOD string as sender, not this page.
        /// </summary>
        public event EventHandler cariGeri;
        async void bntCariSec_Clicked(object sender, EventArgs e)
        {
            // Nothing happens unless there are results and a row is selected.
            if (liste != null && liste.Count > 0)
                if (ListViewCariler.SelectedItem != null)
                {
                    string data = (ListViewCariler.SelectedItem as cari).KOD;
                    cariGeri.Invoke(data, EventArgs.Empty);
                    // The page is popped only after the cariGeri handlers have run.
                    await Navigation.PopAsync();
                }


        }
        async void MenuItem_Clicked(object sender, EventArgs e)
        {
            if (!genelayar.demo)
            {
                if (sender != null)
                {
                    // The record comes from the MenuItem's BindingContext, which is the row it was
                    // opened on. This action is disabled in demo mode.
                    ListViewPage1 od = new ListViewPage1((sender as MenuItem).BindingContext as cari);
                    await Navigation.PushAsync(od);
                }
            }
        }
        async void Siparisler_Clicked(object sender, EventArgs e)
        {
            if (!genelayar.demo)
            {
                if (sender != null)
                {
                    // Same pattern as the action above, opening listesiparis for the row. It is
                    // also disabled in demo mode.
                    listesiparis od = new listesiparis((sender as MenuItem).BindingContext as cari);
                    await Navigation.PushAsync(od);
                }
            }
        }
        async void Durum_Clicked(object sender, EventArgs e)
        {
            // Unlike the other two row actions, this one also runs in demo mode.
            if (sender != null)
            {
                caridetay od = new caridetay((sender as MenuItem).BindingContext as cari);
                await Navigation.PushAsync(od);
            }
        }
        /// <summary>
        /// Asks yetkisor, using the stored user name and password, whether access to bolum is
        /// allowed. Only a sonuc of "1" grants access; anything else shows a warning and returns
        /// false. Demo mode always grants access.
        /// </summary>
        async Task<bool> HakVarmi(string bolum)
        {
            if (!genelayar.demo)
            {
                yetkisor ys = new yetkisor(genelayar.kullaniciadi, genelayar.kullanicisifre, bolum);
                await ys.Yap();
                if (ys.sonuc == "1")
                {
                    return true;
                }
                else
                {
                    await DisplayAlert("Uyarı", "Bu bölüme girme yetkiniz yok", "Tamam");
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// The new-account form opens only if the CARİEKLE check passes.
        /// </summary>
        async void BasArti(object sender, EventArgs e)
        {
            if (await HakVarmi("CARİEKLE"))
            {
                carikartform r = new carikartform();
                await Navigation.PushAsync(r);
            }
        }
    }
}
