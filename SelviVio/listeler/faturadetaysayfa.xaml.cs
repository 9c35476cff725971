/*
 * Loads one invoice by its sequence number from a server endpoint and shows it on a Xamarin.Forms
 * page: its lines in a list, and its header fields and totals in labels. The constructor stores
 * the number, builds the page and passes Getir and CalisanGoster to Util.ArkadaYukle. Getir posts
 * a JSON request through the shared postdata helper. It then either fills the controls on the main
 * thread or shows the helper's error message.
 */
using SelviVio.istekmodel;
using SelviVio.model;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.listeler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class faturadetaysayfa : ContentPage
    {
        /// <summary>
        /// Yap sets hata and hatamesaj on this same instance, and Getir reads them right after the
        /// call.
        /// </summary>
        readonly postdata p = new postdata();
        long sirano;
        /// <summary>
        /// liste and fatura stay null until a Getir call succeeds.
        /// </summary>
        ObservableCollection<faturasatir> liste = null;
        model.fatura fatura;
        public faturadetaysayfa(long _sirano)
        {
            sirano = _sirano;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Geri");
            Title = "Fatura Detayı";
            Util.ArkadaYukle(this, Getir, CalisanGoster);
        }
        void CalisanGoster(bool goster)
        {
            // Control updates are dispatched to the main thread, so this can be called from any
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });
        }
        async Task Getir()
        {
            CalisanGoster(true);
            IsBusy = true;
            string istek = new faturadetayistek(sirano).toJson();
            var sonuc = await p.Yap("faturadetay.ashx", istek);
            if (!p.hata)
            {
                // If satirlar comes back null, the ObservableCollection constructor throws
                // ArgumentNullException.
                fatura = JsonConvert.DeserializeObject<model.fatura>(sonuc);
                liste = new ObservableCollection<faturasatir>(fatura.satirlar);

                Device.BeginInvokeOnMainThread(() =>
                {
                    listviewekstre.ItemsSource = liste;
                    baslik1.Text = fatura.baslik.turadi + "  EvrakNo: " + fatura.baslik.evrakno;
                    baslik2.Text = string.Format("  Tarih: {0:dd.MM.yyyy}", fatura.baslik.tarih) + string.Format(" Vadesi : {0:dd.MM.yyyy}", fatura.baslik.vade);
                    // N2 follows the current culture; for example, 1234.5 shows as 1,234.50 under
                    // en-US.
                    aratoplam.Text = string.Format("  Ara Toplam: {0:N2}", fatura.baslik.araatoplam);
                    toplam.Text = string.Format("  Toplam: {0:N2}", fatura.baslik.toplam);
                    indirimtoplam.Text = string.Format("  İndirim Toplam: {0:N2}", fatura.baslik.indirimtoplam);
                    vergitoplam.Text = string.Format("  Vergi Toplam: {0:N2}", fatura.baslik.vergitoplam);
                    geneltoplam.Text = string.Format("  Genel Toplam: {0:N2}", fatura.baslik.geneltoplam);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => DisplayAlert("Hata", p.hatamesaj, "Tamam"));
            }
            // Both the success and error paths reach this reset, but an exception from Yap or
            // deserialization skips it and leaves the indicator running.
            IsBusy = false;
            CalisanGoster(false);
        }
        /// <summary>
        /// Sets the same controls directly, so fatura must already be loaded and the call must run
        /// on the UI thread.
        /// </summary>
        void nf()
        {
            listviewekstre.ItemsSource = liste;
            baslik1.Text = fatura.baslik.turadi + "  EvrakNo: " + fatura.baslik.evrakno;
            baslik2.Text = string.Format("  Tarih: {0:dd.MM.yyyy}", fatura.baslik.tarih) + string.Format(" Vadesi : {0:dd.MM.yyyy}", fatura.baslik.vade);
            aratoplam.Text = string.Format("  Ara Toplam: {0:N2}", fatura.baslik.araatoplam);
            toplam.Text = string.Format("  Toplam: {0:N2}", fatura.baslik.toplam);
            indirimtoplam.Text = string.Format("  İndirim Toplam: {0:N2}", fatura.baslik.indirimtoplam);
            vergitoplam.Text = string.Format("  Vergi Toplam: {0:N2}", fatura.baslik.vergitoplam);
            geneltoplam.Text = string.Format("  Genel Toplam: {0:N2}", fatura.baslik.geneltoplam);
        }
    }
}
