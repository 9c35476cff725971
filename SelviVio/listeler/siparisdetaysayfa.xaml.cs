/*
 * Loads one order's details from the server and shows its header, totals and line items on this
 * page. The constructor stores the order number and hands Getir and CalisanGoster to
 * Util.ArkadaYukle. Getir turns the busy indicator on, posts the request through the shared
 * postdata instance, and checks its error flag. It then either fills the labels and list on the
 * main thread or shows an alert, and turns the indicator off at the end.
 */
using Newtonsoft.Json;
using SelviVio.istekmodel;
using SelviVio.model;
using Plugin.SimpleAudioPlayer;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class siparisdetaysayfa : ContentPage
    {
        double sirano;
        /// <summary>
        /// Getir reads this helper's hata and hatamesaj fields after Yap returns.
        /// </summary>
        postdata p = new postdata();
        ObservableCollection<SelviVio.model.siparisDETAYsatir> liste;
        siparis fatura;
        public siparisdetaysayfa(double _sirano)
        {
            sirano = _sirano;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Geri");
            Title = "Sipariş Detayı";
            // InitializeComponent must run before this so the named controls exist when Getir or
            // CalisanGoster touches them.
            Util.ArkadaYukle(this, Getir, CalisanGoster);
        }

        void CalisanGoster(bool goster)
        {
            // Marshalled to the main thread because Getir may call this after an await, off the UI
            // thread.
            Device.BeginInvokeOnMainThread(delegate
            {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });
        }

        async Task Getir()
        {
            CalisanGoster(true);
            IsBusy = true;
            // The cast to long drops any fraction, so 1234.0 is sent as 1234.
            var sonuc = await p.Yap("siparisdetaygetir.ashx", new faturadetayistek((long)sirano).toJson());
            if (p.hata == false)
            {
                fatura = JsonConvert.DeserializeObject<SelviVio.model.siparis>(sonuc);
                liste = new ObservableCollection<SelviVio.model.siparisDETAYsatir>(fatura.satirlar);

                Device.BeginInvokeOnMainThread(delegate
                {
                    listviewekstre.ItemsSource = liste;
                    baslik1.Text = fatura.baslik.turadi + "  EvrakNo: " + fatura.baslik.evrakno;
                    // Dates show as day.month.year, and the totals below use N2, two decimal
                    // places.
                    baslik2.Text = string.Format("  Tarih: {0:dd.MM.yyyy}", fatura.baslik.tarih) + string.Format(" Vadesi : {0:dd.MM.yyyy}", fatura.baslik.vade);
                    aratoplam.Text = string.Format("  Ara Toplam: {0:N2}", fatura.baslik.araatoplam);
                    toplam.Text = string.Format("  Toplam: {0:N2}", fatura.baslik.toplam);
                    indirimtoplam.Text = string.Format("  İndirim Toplam: {0:N2}", fatura.baslik.indirimtoplam);
                    vergitoplam.Text = string.Format("  Vergi Toplam: {0:N2}", fatura.baslik.vergitoplam);
                    geneltoplam.Text = string.Format("  Genel Toplam: {0:N2}", fatura.baslik.geneltoplam);
                });
            }
            else
            {
                // The labels and list keep whatever they showed before.
                Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam"));
            }

            // Reached on both branches, so the indicator is cleared after a failure too.
            IsBusy = false;
            CalisanGoster(false);
        }
    }
}
