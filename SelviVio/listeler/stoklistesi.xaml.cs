/*
 * Shows a searchable list of stock records for picking items, either from a fixed inline JSON
 * array when genelayar.demo is set or from a request posted to "barkodbul.ashx". Search starts
 * when the entry is completed or after a camera scan fills it, and both paths end by replacing
 * liste and binding it to ListViewStoklar. The page works with other pages through two events:
 * satirEkle passes a tapped row as the sender, and stokGeri passes the chosen barcode string as
 * the sender before the page pops itself. Row buttons change a row's hareketadet in place, and
 * context menu items push detail pages for a row unless demo mode is on.
 */
using Newtonsoft.Json;
using SelviVio.model;
using SelviVio.istekmodel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace SelviVio.listeler
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class stoklistesi : ContentPage
    {
        /// <summary>
        /// Current search result and the ItemsSource of ListViewStoklar; every handler below reads
        /// or replaces this same collection.
        /// </summary>
        ObservableCollection<stok> liste;
        /// <summary>
        /// Raised with the tapped stok as sender, so subscribers must cast sender to stok rather
        /// than read args.
        /// </summary>
        public event EventHandler satirEkle;
        /// <summary>
        /// Raised with the selected barcode string as sender just before this page pops itself.
        /// </summary>
        public event EventHandler stokGeri;
        /// <summary>
        /// Holds the BARKOD of the row last confirmed with bntStokSec, so it stays readable after
        /// stokGeri fires.
        /// </summary>
        public string secilenbarkod = "";
        /// <summary>
        /// Shared by every live search; BarkodBul reads p.hata and p.hatamesaj after each awaited
        /// p.Yap call to decide between binding results and showing an alert.
        /// </summary>
        private readonly postdata p = new postdata();
		/// <summary>
		/// Loaded once in the constructor and replayed on each add-to-basket tap.
		/// </summary>
		ISimpleAudioPlayer audio;
        /// <summary>
        /// Loads the scan sound from an embedded resource into the shared
        /// CrossSimpleAudioPlayer.Current instance, so later Play calls need no file access.
        /// </summary>
        public stoklistesi()
        {
            InitializeComponent();
			// The resource name must match the default namespace plus folder and file name of the
			// embedded mp3, otherwise the stream comes back null.
			Stream audioStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("SelviVio.resource.scan.mp3");
			audio = CrossSimpleAudioPlayer.Current;
			audio.Load(audioStream);

        }

        /// <summary>
        /// Fills the list from a fixed JSON array of nine stock records, each with a two-entry
        /// fiyatlar list, without any network call, so the label reads "Ara: (9)".
        /// </summary>
        private void DemoBarkodBul() 
        {
            // Drops the reference to the previous result before a new collection is deserialized
            // and bound.
            liste = null;
            String json = " [{  " +
    "	\"STOKNO\": 20833,  " +
    "	\"KOD\": \"3688690\",  " +
    "	\"ANABARKOD\": \"XM34 J43000 AA\",  " +
    "	\"ADI\": \"BAGAJ KAPAK MENTESESI \",  " +
    "	\"BARKODNO\": 20856,  " +
    "	\"BARKOD\": \"XM34 J43000 AA-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 0.0,  " +
    "	\"PKOD\": \"J1\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 55.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"DAHİL\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 8.93,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": -4.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 24875,  " +
    "	\"KOD\": \"4957875\",  " +
    "	\"ANABARKOD\": \"6M34 J43000 AD\",  " +
    "	\"ADI\": \"BAGAJ KAPAK MENTESESI\",  " +
    "	\"BARKODNO\": 24741,  " +
    "	\"BARKOD\": \"6M34 J43000 AD-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 1.0,  " +
    "	\"PKOD\": \"J\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 85.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 80.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 3.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 55743,  " +
    "	\"KOD\": \"1740580\",  " +
    "	\"ANABARKOD\": \"AB39 2143000 AE\",  " +
    "	\"ADI\": \"BAGAJ KAPAK MENTESESI SAG\",  " +
    "	\"BARKODNO\": 55743,  " +
    "	\"BARKOD\": \"AB39 2143000 AE-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 4.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 19.1128,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"DAHİL\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 15.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 120.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 55236,  " +
    "	\"KOD\": \"1730001\",  " +
    "	\"ANABARKOD\": \"AB31 2780 AE\",  " +
    "	\"ADI\": \"EL FREN KOLU SIYAH DUGMELI\",  " +
    "	\"BARKODNO\": 55236,  " +
    "	\"BARKOD\": \"AB31 2780 AE-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 0.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 107.8077,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"DAHİL\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 100.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 450.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 55237,  " +
    "	\"KOD\": \"1730004\",  " +
    "	\"ANABARKOD\": \"AB31 2780 EE\",  " +
    "	\"ADI\": \"EL FREN KOLU NIKEL DUGMELI\",  " +
    "	\"BARKODNO\": 55237,  " +
    "	\"BARKOD\": \"AB31 2780 EE-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 0.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 120.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"DAHİL\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 100.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 35.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 55241,  " +
    "	\"KOD\": \"1730006\",  " +
    "	\"ANABARKOD\": \"AB31 2853 CD\",  " +
    "	\"ADI\": \"EL FREN TELI ON\",  " +
    "	\"BARKODNO\": 55241,  " +
    "	\"BARKOD\": \"AB31 2853 CD-FOMOCO\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"FOMOCO\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 20.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 69.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"DAHİL\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 0.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 780.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 61998,  " +
    "	\"KOD\": \"X\",  " +
    "	\"ANABARKOD\": \"92VB 13000 AA\",  " +
    "	\"ADI\": \"PASPAS ON\",  " +
    "	\"BARKODNO\": 61998,  " +
    "	\"BARKOD\": \"92VB 13000 AA-RNG\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"RNG\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 1.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 90.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 0.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 10.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 61999,  " +
    "	\"KOD\": \"X\",  " +
    "	\"ANABARKOD\": \"6C11 13000 AA\",  " +
    "	\"ADI\": \"PASPAS ON\",  " +
    "	\"BARKODNO\": 61999,  " +
    "	\"BARKOD\": \"6C11 13000 AA-RNG\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"RNG\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 1.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 1220.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 0.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 20.0  " +
    "},  " +
    "{  " +
    "	\"STOKNO\": 62000,  " +
    "	\"KOD\": \"X\",  " +
    "	\"ANABARKOD\": \"2T14 13000 AA\",  " +
    "	\"ADI\": \"PASPAS\",  " +
    "	\"BARKODNO\": 62000,  " +
    "	\"BARKOD\": \"2T14 13000 AA-RNG\",  " +
    "	\"BIRIM\": \"ADET\",  " +
    "	\"DEPARTMAN\": \"RNG\",  " +
    "	\"KDV\": 18,  " +
    "	\"KALAN\": 1.0,  " +
    "	\"PKOD\": \"\",  " +
    "	\"DPKOD\": \"\",  " +
    "	\"URETICIKODU\": \"\",  " +
    "	\"FIYATNO\": 0,  " +
    "	\"FIYATCINS\": \"\",  " +
    "	\"FIYAT\": 0.0,  " +
    "	\"FIYATKUR\": null,  " +
    "	\"FIYATKDV\": \"\",  " +
    "	\"fiyatlar\": [{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"SATIŞ\",  " +
    "		\"fiyat\": 110.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	},  " +
    "	{  " +
    "		\"fiyatno\": 1,  " +
    "		\"cins\": \"ALIŞ\",  " +
    "		\"fiyat\": 0.0,  " +
    "		\"kur\": \"TL\",  " +
    "		\"kdv\": \"HARİÇ\"  " +
    "	}],  " +
    "	\"depokalan\": 110.0  " +
    "}] ";


            liste = JsonConvert.DeserializeObject<ObservableCollection<stok>>(json);
            // Binding a new collection replaces the whole list view, so no rows from an earlier
            // search remain.
            ListViewStoklar.ItemsSource = liste;

            lblbilgi.Text = "Ara: (" + liste.Count.ToString() + ")";
        }

        /// <summary>
        /// Shows or hides the busy panel and spinner together; wrapped in BeginInvokeOnMainThread
        /// so it can be called from any thread.
        /// </summary>
        private void CalisanGoster(Boolean goster)
        {
            Device.BeginInvokeOnMainThread(
            () => {
                gosterstack.IsVisible = goster; // Update UI
                gosteractive.IsRunning = goster;
            });
        }

        /// <summary>
        /// Runs a live search for the trimmed entry text and rebinds the list with the server's
        /// reply, or shows the error message p.hatamesaj.
        /// </summary>
        private async Task BarkodBul()
        {

            // Reset first so that a blank search still clears any count shown from an earlier
            // result.
            lblbilgi.Text = "Ara";

            // Whitespace-only input does nothing beyond the label reset above, and the current
            // list stays visible.
            if (txtara.Text.Trim() != "")
            { 
                // Clearing the collection that is still bound empties the view at once, so old
                // rows are gone while the request runs, and stay gone if it fails.
                if (liste != null) { liste.Clear(); }

                IsBusy = true;
                CalisanGoster(true);

                // serbestara and carino are set on the request before toJson; carino comes from
                // gecis.cari.CARINO, which must have a value because .Value is read.
                barkodbul stkbul = new SelviVio.istekmodel.barkodbul(txtara.Text.Trim());
                stkbul.serbestara = true;
                stkbul.carino = gecis.cari.CARINO.Value;
                string json = stkbul.toJson();
                // The request is posted as JSON to "barkodbul.ashx" and the reply body comes back
                // as a string.
                string sonuc =  await p.Yap("barkodbul.ashx", json);

                // The reply is parsed only when p.hata is false after the call; otherwise its text
                // is not used.
                if (p.hata == false) { 
                    liste = JsonConvert.DeserializeObject<ObservableCollection<stok>>(sonuc);

                    // A new collection is bound rather than refilling the cleared one, and the
                    // count shown is its size, e.g. three records give "Ara: (3)".
                    Device.BeginInvokeOnMainThread(() => {
                        ListViewStoklar.ItemsSource = liste;
                        lblbilgi.Text = "Ara: (" + liste.Count.ToString() + ")";
                    });
                    
                }
                else
                {
                    
                        await DisplayAlert("Hata", p.hatamesaj, "Tamam");
                    
                }
                
                // Runs after both the success and the alert branch, so the spinner is hidden once
                // the call ends either way.
                IsBusy = false;
            CalisanGoster(false);
           }
        }

        /// <summary>
        /// Entry completion switches between demo data and a live search on genelayar.demo.
        /// </summary>
        private async void txtara_Completed(object sender, EventArgs e)
        {
            if (genelayar.demo)
            {
                DemoBarkodBul();
            }
            else { 
                await BarkodBul();
            }
        }

        /// <summary>
        /// Confirms the highlighted row: its BARKOD is stored, raised through stokGeri and the page
        /// closes; with no rows or no selection nothing happens.
        /// </summary>
        private async void bntStokSec_Clicked(object sender, EventArgs e)
        {
           

            if (liste != null && liste.Count > 0) { 
                if (ListViewStoklar.SelectedItem != null) { 
                    stok secilenstok = ListViewStoklar.SelectedItem as stok;
                    secilenbarkod = secilenstok.BARKOD;
                    stokGeri(secilenbarkod, EventArgs.Empty);
                    // The pop comes after stokGeri so the caller has the barcode before this page
                    // is gone.
                    await Navigation.PopAsync();

                }
            }
           
        }

        /// <summary>
        /// Opens a camera scanner page that reads common 1D codes plus QR, Data Matrix, Aztec and
        /// PDF417, with one-second gaps between frames and between scans.
        /// </summary>
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            var scanPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage(new ZXing.Mobile.MobileBarcodeScanningOptions
            {

                PossibleFormats = new List<ZXing.BarcodeFormat> {
            ZXing.BarcodeFormat.All_1D, ZXing.BarcodeFormat.QR_CODE, ZXing.BarcodeFormat.DATA_MATRIX, ZXing.BarcodeFormat.AZTEC, ZXing.BarcodeFormat.PDF_417
            },
                UseNativeScanning = false,
                DelayBetweenContinuousScans = 1000,
                DelayBetweenAnalyzingFrames = 1000,
                AutoRotate = true

            });

            // On the first result scanning stops, then on the main thread the scanner page is
            // popped and the trimmed code becomes the search text.
            scanPage.OnScanResult += (result) =>
            {
                // Stop scanning
                scanPage.IsScanning = false;

                // Pop the page and show the result
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Navigation.PopAsync();

                    string barkod = result.Text.Trim();
                    txtara.Text = barkod;
                    // The search is run straight away, so a scan acts like typing a code and
                    // completing the entry.
                    await BarkodBul();

                });
            };
            // Pushing the scanner starts it; the handler above is attached first so no result is
            // missed.
            await Navigation.PushAsync(scanPage);

        }

        /// <summary>
        /// Context action for a row: opens resimsayfa with the row's resimyol2; ignored in demo
        /// mode.
        /// </summary>
        private void ResimClicked(object sender, EventArgs e)
        {
            if (genelayar.demo)
            { return; }
            else
            {

                if (sender != null)
                {
                    // The menu item's BindingContext is the stok of the row it was opened on.
                    stok stk = (sender as MenuItem).BindingContext as stok;

                    resimsayfa bilgisayfa = new resimsayfa(stk.resimyol2);
                    Navigation.PushAsync(bilgisayfa);
                }
            }

        }

        /// <summary>
        /// Context action that opens stokdigerbilgiler for the row's stok; ignored in demo mode.
        /// </summary>
        private void FiyatClicked(object sender, EventArgs e)
        {
            if (genelayar.demo)
            { return; }
            else
            { 
                if (sender != null)
                {
                    stok stk = (sender as MenuItem).BindingContext as stok;

                    stokdigerbilgiler bilgisayfa = new stokdigerbilgiler(stk);
                    Navigation.PushAsync(bilgisayfa);
                }
            }
        }

        /// <summary>
        /// Context action that opens ekstrestok for the row's stok; ignored in demo mode.
        /// </summary>
        private void hareket_Clicked(object sender, EventArgs e)
        {
            if (genelayar.demo)
            { return; }
            else
            {
                if (sender != null)
                {
                    stok stk = (sender as MenuItem).BindingContext as stok;

                    ekstrestok bilgisayfa = new ekstrestok(stk);
                    Navigation.PushAsync(bilgisayfa);
                }
            }
        }

        /// <summary>
        /// Add-to-basket button: the row's stok arrives as the button's CommandParameter and is
        /// handed to satirEkle subscribers.
        /// </summary>
        public void bassepeteekle(Object Sender, EventArgs args)
        {
            Button btn = (Button)Sender;
            stok stok = (stok)btn.CommandParameter;
            

            satirEkle(stok, args);
            // The scan sound plays after the event, so it follows the subscriber's handling of the
            // row.
            audio.Play();
        }

        /// <summary>
        /// Lowers the row's hareketadet by one; the code sets no lower limit, so it can go below
        /// zero.
        /// </summary>
        public void basadetazalt(Object Sender, EventArgs args)
        {
            Button btn = (Button)Sender;
            stok stok = (stok)btn.CommandParameter;
            stok.hareketadet = stok.hareketadet - 1;

            // Storing the same item back at its own index raises an ObservableCollection Replace
            // notification, which makes the list view redraw that row with the new count; the item
            // must be in liste for IndexOf to find it.
            liste[liste.IndexOf(stok)] = stok;


        }

        /// <summary>
        /// Raises the row's hareketadet by one and refreshes that row the same way as the decrease
        /// button.
        /// </summary>
        public void basadetartir(Object Sender, EventArgs args)
        {
            Button btn = (Button)Sender;
            stok stok = (stok)btn.CommandParameter;
            stok.hareketadet = stok.hareketadet + 1;

            liste[liste.IndexOf(stok)] = stok;


        }
    }
}
