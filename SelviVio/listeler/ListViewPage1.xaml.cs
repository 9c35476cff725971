/*
 * Loads the ekstre rows for the cari given at construction and lists them. EkstreGetir builds a
 * request from the cari number, posts it through postdata, and either binds the deserialized rows
 * to the list view or shows the returned error text. CalisanGoster shows and hides the busy
 * indicator around each load. Tapping a context menu item on a row with fatura set to 1 opens its
 * detail page.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelviVio.model;
using SelviVio.istekmodel;
using Newtonsoft.Json;
using System.Threading.Tasks;


namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewPage1 : ContentPage
    {
        /// <summary>
        /// One postdata instance serves every load, so hata and hatamesaj read after Yap describe
        /// the most recent request.
        /// </summary>
        readonly postdata p = new postdata();
         cari c;
        ObservableCollection<model.ekstre> liste;
        public ListViewPage1(cari _c)
        {
            c = _c;
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Geri");

            Title = c.ADI;
        
            Util.ArkadaYukle(this, EkstreGetir, CalisanGoster);
        }
        private void CalisanGoster(bool goster)
        {
            // The controls must be changed on the main thread, and EkstreGetir calls this again
            // after an await.
            Device.BeginInvokeOnMainThread(() =>
            {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });

        }
        async Task EkstreGetir()
        {
  
            try
            {
                CalisanGoster(true);
                IsBusy = true;
       
                // CARINO must hold a value here, otherwise reading Value throws before any request
                // is sent.
                string istek = new istekmodel.ekstre(c.CARINO.Value).toJson();
              



                string gelendata = await p.Yap("ekstre.ashx", istek);
                // Request failure is reported through the hata flag rather than an exception.
                if (!p.hata)
                {
                    liste = JsonConvert.DeserializeObject<ObservableCollection<model.ekstre>>(gelendata);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        listviewekstre.ItemsSource = liste;
                    });

                  

                }
                else { Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam")); }
            }
            finally
            {
              
                // Running in finally hides the indicator even when the request or deserialization
                // throws.
                IsBusy = false;
                CalisanGoster(false);
            }
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                await DisplayAlert("Item Tapped", "An item was tapped.", "OK");

                //Deselect Item
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception newex)
            {

            }
        }
        private void MenuItem_Clicked(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var mi = ((MenuItem)sender);
                model.ekstre ek = mi.BindingContext as model.ekstre;


                // Only invoice rows navigate; any other row leaves the page unchanged.
                if (ek.fatura == 1)
                {
                    
                    
                    faturadetaysayfa s = new faturadetaysayfa(ek.idno);
                    Navigation.PushAsync(s);


                }
                else
                {
                    sender = null;
                }
            }
        }
    }
}
