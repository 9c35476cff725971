/*
 * Shows extra information for one stock item in a list view. The constructor keeps the item, sets
 * the title to its code and passes StokBul and CalisanGoster to Util.ArkadaYukle. StokBul sends
 * the item's BARKODNO to stokdigerbilgiler.ashx, then either binds the returned JSON list or shows
 * the request's error message.
 */
using Newtonsoft.Json;
using SelviVio.istekmodel;
using SelviVio.model;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class stokdigerbilgiler : ContentPage
    {
        /// <summary>
        /// Yap's outcome is read from this object's hata and hatamesaj fields after each call.
        /// </summary>
        readonly postdata p  = new postdata();
        ObservableCollection<digerbilgiler> liste;
        stok s;
        public  stokdigerbilgiler(model.stok _s)
        {
            s = _s;
            InitializeComponent() ;

            NavigationPage.SetBackButtonTitle(this, "Geri");
            Title = s.KOD;

            Util.ArkadaYukle(this, StokBul, CalisanGoster);
           

        }

        void CalisanGoster(bool goster)
        {
            // Visibility changes are posted to the main thread, so this may be called from any
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;

            });

        }
        async Task StokBul()
        {
            CalisanGoster(true);
            IsBusy = true;
            string sonuc;

            
            string istek = new istekmodel.stokekstre( (int) s.BARKODNO).toJson();
            sonuc = await p.Yap("stokdigerbilgiler.ashx", istek);    

            // p.hata is checked only after the await, once Yap has finished.
            if (p.hata == false)
            {
                liste = JsonConvert.DeserializeObject<ObservableCollection<digerbilgiler>>(sonuc);

                Device.BeginInvokeOnMainThread(() => {
                    listviewekstre.ItemsSource = liste;
                });

            }
            else
            {
                Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam"));
            }
            IsBusy = false;
            CalisanGoster(false);

        }
        /// <summary>
        /// Rebinds the last loaded list without sending a new request.
        /// </summary>
        void pr()
        {
            listviewekstre.ItemsSource = liste;
        }
    }
}
