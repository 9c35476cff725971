/*
 * Loads and shows the movement list of one stock item. The constructor stores the item, uses its
 * KOD as the page title and passes StokBul to Util.ArkadaYukle, with CalisanGoster as the
 * busy-indicator callback. StokBul posts a stokekstre request built from STOKNO to
 * stokekstre.ashx, then binds the returned stokhareket list or shows p.hatamesaj.
 */
using SelviVio.istekmodel;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using SelviVio.model;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ekstrestok : ContentPage
    {

        stok s;
        ObservableCollection<stokhareket> liste;
        readonly postdata p = new postdata();
        
        public ekstrestok(stok _s)
        {
          
            // The item is stored first because the title and every later request read it.
            s = _s;

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Geri");
            Title = s.KOD;
            Util.ArkadaYukle(this, StokBul, CalisanGoster);
            

        }




        //sayfada işlem başladığını ve bittiğini gösteren işlem alanını göster gizle
        void CalisanGoster(bool goster)
        {
            // Changes are marshalled to the main thread so this can be called from anywhere,
            // including after StokBul's await.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.gosterstack.IsVisible = goster;
                this.gosteractive.IsRunning = goster;
            });
        }

        async Task StokBul()
        {
            CalisanGoster(true);
            this.IsBusy = true;

            String stokmasterjson, sonuc;


            stokmasterjson = new stokekstre((int)s.STOKNO).toJson();
           
            sonuc = await p.Yap("stokekstre.ashx", stokmasterjson);

            // p.hata reflects only the latest Yap call; on failure liste keeps its earlier value.
            if (!p.hata)
                    {
                        liste = JsonConvert.DeserializeObject<ObservableCollection<stokhareket>>(sonuc);

                Device.BeginInvokeOnMainThread(() =>
                {

                    listviewekstre.ItemsSource = liste;

                });
            }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam"));
                    }

            this.IsBusy = false;
            CalisanGoster(false);
           
        }
        void ms()
        {
            listviewekstre.ItemsSource = liste;
        }


    }
}
