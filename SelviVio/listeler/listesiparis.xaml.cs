/*
 * Shows the order list for one account. The constructor stores the account, sets the page title
 * and passes SiparisleriGetir and CalisanGoster to Util.ArkadaYukle. SiparisleriGetir posts the
 * account number to siparislistesi.ashx, binds the returned JSON list to the list view, or shows
 * p.hatamesaj on error. A context menu item opens the detail page for its row's order.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class listesiparis : ContentPage
    {
        /// <summary>
        /// Account supplied by the caller; its ADI becomes the title and its CARINO selects the
        /// orders.
        /// </summary>
        model.cari c;
        ObservableCollection<model.siparislistesi> liste;
        /// <summary>
        /// After each Yap call, its hata and hatamesaj fields report how that request went.
        /// </summary>
        readonly postdata p = new postdata();
        public listesiparis(model.cari _c)
        {
            c = _c;
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "Geri");
            this.Title = c.ADI;

            Util.ArkadaYukle(this, SiparisleriGetir, CalisanGoster);
        }
        void CalisanGoster(bool goster)
        {
            // Runs on the main thread because SiparisleriGetir calls this after an await.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });
        }
        async Task SiparisleriGetir()
        {
            CalisanGoster(true);
            IsBusy = true;
            string parametreler, sonuc;
            parametreler = new istekmodel.ekstre((int)c.CARINO).toJson();
            sonuc = await p.Yap("siparislistesi.ashx", parametreler);
            if (!p.hata)
            {
                liste = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<model.siparislistesi>>(sonuc);

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { listviewekstre.ItemsSource = liste; });
            }
            else
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam"));
            // Runs after both branches, so the indicator is hidden on success and on error.
            IsBusy = false;
            CalisanGoster(false);
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            await DisplayAlert("Item Tapped", "An item was tapped.", "OK");

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

        void MenuItem_Clicked(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // The menu item's BindingContext is the row's siparislistesi, whose IDNO opens the
                // detail page.
                siparisdetaysayfa sdsayfa = new siparisdetaysayfa(((sender as MenuItem).BindingContext as model.siparislistesi).IDNO);
                Navigation.PushAsync(sdsayfa);
            }
        }
    }
}
