/*
 * Lets a user scan barcodes against the rows of one order and then submit the scanned quantities
 * to the server. The constructor loads rows into the satirlar collection shown by
 * ListViewUkutmalar, either from a built-in JSON sample in demo mode or from okutmasatir.ashx.
 * Each entry in txtbarkod, whether typed or filled in by the camera scanner page, is split by
 * SonucVer into a quantity and a barcode. That quantity is added to the matching row's OKUTULAN,
 * capped at KALAN. The submit button rates progress with Uygunmu and asks for confirmation, then
 * Gonder posts the rows with a nonzero count to siparisal.ashx and closes the page on success.
 */
namespace SelviVio;

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SelviVio.istekmodel;
using SelviVio.model;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.IO;
using System.Windows.Input;
using System.Net.Http;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile;
using ZXing.Net.Mobile.Forms;

public partial class formsiparisokut : ContentPage
{
    /// <summary>
    /// Kept as a field so the scan-result callback can stop scanning on the same page that
    /// barkodbutton_Clicked pushed.
    /// </summary>
    private ZXingScannerPage scanPage;
    /// <summary>
    /// Order rows shared by loading, scanning, validation and sending; loading replaces the
    /// instance, so ItemsSource is reassigned each time.
    /// </summary>
    private ObservableCollection<SelviVio.model.okutmasatir> satirlar = new ObservableCollection<SelviVio.model.okutmasatir>();
    /// <summary>
    /// Order id given to the constructor; it is sent with the row request and stored in
    /// genelayar.gorulen after a successful send.
    /// </summary>
    private long alidno;
    /// <summary>
    /// Result of Uygunmu: nothing scanned, partly scanned, or every remaining quantity scanned.
    /// </summary>
    public enum uygunluk
    {
        degil, eksik, tam        
    };    
    private struct okutsonuc
    {
        public Double adet;
        public string barkod;        
    };
    /// <summary>
    /// Splits input of the form quantity, separator, barcode. If "3", the separator and "ABC" are
    /// entered, the result is adet 3 and barkod "ABC". Without a separator, or when the prefix does
    /// not parse as a number, the whole input is the barcode with adet 1.
    /// </summary>
    private okutsonuc SonucVer(String al)
    {
        okutsonuc sonuc;
        sonuc.adet = 1;
                            sonuc.barkod = al;
        int ayrac = -1;

        ayrac = al.IndexOf(genelayar.barkodayraci);
        // Requiring an index above zero ignores a separator in the first position, since there
        // would be no quantity before it.
        if (ayrac > 0)
        {
            string sayiStr = al.Substring(0, ayrac);
            // Only one character after the index is skipped, so the separator is treated as a
            // single character, as the scanner callback also assumes.
            string barkodStr = al.Substring(ayrac + 1, al.Length - ayrac - 1);
            // Double.TryParse uses the current culture, so the decimal mark accepted for
            // quantities follows device settings.
            if (Double.TryParse(sayiStr, out double adet))
            {
                sonuc.adet = adet;
                sonuc.barkod = barkodStr;
            }
        }
        return sonuc;
    }
    /// <summary>
    /// Shared request helper; after each Yap call the code reads its hata and hatamesaj to decide
    /// between success and error.
    /// </summary>
    readonly postdata p = new postdata();
    public formsiparisokut(long _alidno)
	{
		InitializeComponent();
        // A keyboard with no flags turns off auto-capitalization, spell check and suggestions,
        // which could otherwise change typed barcodes.
        txtbarkod.Keyboard = Keyboard.Create(KeyboardFlags.None);
        alidno= _alidno;
        // Shows the separator on the scan button so the user knows which character to type after a
        // quantity before scanning.
        barkodbutton.Text = genelayar.barkodayraci + "|||";


        if (genelayar.demo == true)
        {
            DemoYap();
        }
        else
        {
            SiparisGetir();
        }


	}

	void DemoYap()
	{
        String json;

        json = " [{" +
            "  \t\"NOSU\": 135001383," +
            "  \t\"TARIH\": \"2015-12-22T00:00:00\"," +
            "  \t\"TUR\": 14,"+
            "  \t\"MIKTAR\": 2.0,"+
            "  \t\"BARKOD\": \"PBM51 A16009 AF-FOMOCO\"," +
            "  \t\"ADI\": \"ON CAMURLUK SOL\"," +
            "  \t\"BARKODNO\": 54178," +
            "  \t\"STOKNO\": 54178," +
            "  \t\"KALAN\": 1.0," +
            "  \t\"FATURAEDILEN\": 1.0," +
            "  \t\"IDNO\": 373660.0,"+
            "  \t\"OKUTULAN\": 0.0"+
            "  },"+
            "  {"+
            "  \t\"NOSU\": 135001384,"+
            "  \t\"TARIH\": \"2015-12-22T00:00:00\","+
            "  \t\"TUR\": 14,"+
            "  \t\"MIKTAR\": 2.0,"+
            "  \t\"BARKOD\": \"PBM51 A16008 AF-FOMOCO\"," +
            "  \t\"ADI\": \"ON CAMURLUK SAG\"," +
            "  \t\"BARKODNO\": 54172," +
            "  \t\"STOKNO\": 54172," +
            "  \t\"KALAN\": 1.0," +
            "  \t\"FATURAEDILEN\": 1.0," +
            "  \t\"IDNO\": 373660.0,"+
            "  \t\"OKUTULAN\": 0.0"+
            "  },"+
            "  {"+
            "  \t\"NOSU\": 135001392,"+
            "  \t\"TARIH\": \"2015-12-22T00:00:00\","+
            "  \t\"TUR\": 14,"+
            "  \t\"MIKTAR\": 5.0,"+
            "  \t\"BARKOD\": \"8A61 23726 AC-FOMOCO\"," +
            "  \t\"ADI\": \"ARKA KAPI YUVA BANDI - SAG\"," +
            "  \t\"BARKODNO\": 57899," +
            "  \t\"STOKNO\": 57899," +
            "  \t\"KALAN\": 4.0," +
            "  \t\"FATURAEDILEN\": 1.0," +
            "  \t\"IDNO\": 373660.0,"+
            "  \t\"OKUTULAN\": 0.0"+
            "  },"+
            "  {"+
            "  \t\"NOSU\": 135001393,"+
            "  \t\"TARIH\": \"2015-12-22T00:00:00\","+
            "  \t\"TUR\": 14,"+
            "  \t\"MIKTAR\": 5.0,"+
            "  \t\"BARKOD\": \"8A61 23727 AC-FOMOCO\"," +
            "  \t\"ADI\": \"ARKA KAPI YUVA BANDI - SOL\"," +
            "  \t\"BARKODNO\": 57900," +
            "  \t\"STOKNO\": 57900," +
            "  \t\"KALAN\": 2.0," +
            "  \t\"FATURAEDILEN\": 3.0," +
            "  \t\"IDNO\": 373660.0,"+
            "  \t\"OKUTULAN\": 0.0"+
            "  }] ";
        if (satirlar != null)
        {
            satirlar.Clear();
        }

        // Demo rows all start with OKUTULAN 0, so the scan and submit flow can be tried without a
        // server.
        satirlar = JsonConvert.DeserializeObject<ObservableCollection<SelviVio.model.okutmasatir>>(json);
        ListViewUkutmalar.ItemsSource = satirlar;
		

	}
	/// <summary>
	/// async void, so the constructor does not wait; the list stays empty until the reply arrives.
	/// </summary>
	private async void SiparisGetir()
	{
		IsBusy = true;
        istekmodel.okutmasatir gonder = new istekmodel.okutmasatir(alidno);
		var sonuc = await p.Yap("okutmasatir.ashx", gonder.toJson());
        // Clearing happens before the error check, so a failed load leaves the list empty while
        // the alert is shown.
        if (satirlar != null)
        {                        
            satirlar.Clear();
        }
        if (p.hata == false)
        {            
            satirlar = JsonConvert.DeserializeObject<ObservableCollection<SelviVio.model.okutmasatir>>(sonuc);
            // Binding is marshalled to the UI thread because the code after the await may resume
            // on another thread.
            Device.BeginInvokeOnMainThread( ()=> 
            {
            ListViewUkutmalar.ItemsSource = satirlar;
            });

        }
        else
        {
            await DisplayAlert("Hata", p.hatamesaj, "Tamam");
        }
        IsBusy = false;


    }
    void ListViewSiparisler_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {

    }

    private async void txtbarkod_Completed(object sender, EventArgs e)
    {        


        okutsonuc sonuc ;
        int secihata;

        // Empty or whitespace-only entries are ignored; otherwise the text is trimmed and
        // upper-cased before matching.
        if (txtbarkod.Text.Trim() != "")
        {
            sonuc = SonucVer(txtbarkod.Text.Trim().ToUpper());

            
            txtbarkod.Focus();

            
            // Counts rows passed without a match; the loop breaks on the first match, so the count
            // reaches satirlar.Count only when no row matched.
            secihata = 0;
            foreach (model.okutmasatir siparis in satirlar)
            {
                // Matching is exact string equality against BARKOD after upper-casing, so stored
                // barcodes must already be upper case to match.
                if (siparis.BARKOD == sonuc.barkod)
                {
                    
                    
                    ListViewUkutmalar.SelectedItem = siparis;
                    // Example: KALAN 4, OKUTULAN 3, scanned quantity 2 gives 5 > 4, so the count
                    // is left unchanged and an error is shown.
                    if ((siparis.OKUTULAN + sonuc.adet) <= siparis.KALAN)
                    {
                        siparis.OKUTULAN = siparis.OKUTULAN + sonuc.adet;
                        
                        // Setting ItemsSource to null and back makes the ListView rebuild its
                        // cells so the new OKUTULAN value is displayed.
                        ListViewUkutmalar.ItemsSource = null;
                     ListViewUkutmalar.ItemsSource = satirlar;
                     
                    }
                    else
                    {
                        await DisplayAlert("Hata", "Adet Fazla\nBarkod:" + sonuc.barkod + "\nAdet: " + sonuc.adet, "Tamam");
                        
                        ListViewUkutmalar.SelectedItem = null;
                    }

                    break;
                }
                else
                {
                    secihata = secihata + 1;
                }
            }
            // An empty list also takes this branch, since 0 equals 0, so any barcode is reported
            // as not in the order.
            if (satirlar.Count == secihata)
            {
                await DisplayAlert("Hata", "Okutulan Barkod:\n" + sonuc.barkod + "\n Bu Siparişte Yok", "Tamam");

            }
        }
        

        

        

    }
    /// <summary>
    /// Compares totals, not single rows. Rows KALAN 2/OKUTULAN 2 and KALAN 1/OKUTULAN 0 give 3 &gt;
    /// 2, so the result is eksik. Because the scan handler caps each row at KALAN, equal totals
    /// mean every row is complete.
    /// </summary>
    uygunluk Uygunmu()
    {
        Double toplamokutulan = 0;
        Double toplamkalan = 0;

        foreach (model.okutmasatir siparis in satirlar)
        {
            toplamokutulan = toplamokutulan + siparis.OKUTULAN;
            toplamkalan = toplamkalan + siparis.KALAN;
            

        }

        // Exact comparison with zero works because counts only grow by parsed quantities added to
        // values that start at zero.
        if (toplamokutulan == 0)
        {
            return uygunluk.degil;            
        }
        else if (toplamkalan > toplamokutulan)
        {
            return uygunluk.eksik;            
        }
        else
        {
            return uygunluk.tam;        
        }
    }
    /// <summary>
    /// Sending is blocked in demo mode and for users whose kayitlimi is 0; otherwise the scan state
    /// decides which confirmations are asked.
    /// </summary>
    private async void btnirsaliye_Clicked(object sender, EventArgs e)
    {
        if (genelayar.demo == true)
        {
            await DisplayAlert("Bilgi", "Demo'da Kayıt Yoktur !", "Tamam");            
        }
        else if (genelayar.kullanici.kayitlimi == 0)
        {
            await DisplayAlert("Bilgi", "Kayıt için lisans alınız!", "Tamam");
        }
        else
        {

                if (Uygunmu() == uygunluk.degil)
                {
                    await DisplayAlert("Hata", "Gönderilecek Bir şey Yok !", "Tamam");
                }
                else
                {


                    // A partial scan needs two confirmations before sending; a complete scan needs
                    // only the send confirmation.
                    switch (Uygunmu())
                    {
                        case uygunluk.eksik:
                            bool answer = await DisplayAlert("Soru", "Eksik Satırlar var Devam Etmek İstiyor musunuz ?", "Evet", "Hayır");
                            if (answer == false)
                            {
                                break;
                            }
                            bool answer2 = await DisplayAlert("Soru", "İrsaliye Oluşturmak İstiyor musunuz ?", "Gönder", "Hayır");

                            if (answer2 == true)
                            {
                                Gonder();
                            }
                            break;
                        default:
                            bool answer3 = await DisplayAlert("Soru", "İrsaliye Oluşturmak İstiyor musunuz ?", "Gönder", "Hayır");

                            if (answer3 == true)
                            {
                                Gonder();
                            }
                            break;

                    }
                }
        }

    }
    /// <summary>
    /// async void, so callers continue at once; IsBusy is cleared on every path after the request.
    /// </summary>
    private async void Gonder()
    {
            IsBusy = true;
            String sonuc;
            List<model.okutmasatir> siparislistesi = new List<model.okutmasatir>();

            // Only rows with a positive count are sent; unscanned rows are left out of the
            // payload.
            foreach (model.okutmasatir siparis in satirlar)
            {
                if (siparis.OKUTULAN > 0)
                {
                    siparislistesi.Add(siparis);
                }
            }

            
            siparisgonder gonderilecek = new siparisgonder(siparislistesi);
            sonuc = await p.Yap("siparisal.ashx", gonderilecek.toJson());
            if (p.hata == true)
            {
                await DisplayAlert("Hata", "Hata Oluştu !\nHata: " + p.hatamesaj, "Tamam");
                IsBusy = false;
            }
            else
            {


                // The server signals success with the exact text "1"; any other reply is shown to
                // the user as the error message.
                if (sonuc == "1")
                {
                    IsBusy = false;
                    await DisplayAlert("Bilgi", "İrsaliye Oluşturuldu !", "Tamam");
                    // Records which order was just completed before the page is popped.
                    genelayar.gorulen = alidno;
                    await Navigation.PopAsync();
                }
                else
                {
                    IsBusy = false;
                    await DisplayAlert("Hata", "Hata Oluştu !\nHata: " + sonuc, "Tamam");
                }
            }




    }
    private void eg()
    {
        ListViewUkutmalar.ItemsSource = satirlar;
    }
    private void eh(Result result)
    {
        scanPage.IsScanning = false;
        Device.BeginInvokeOnMainThread(() =>
        {
            char ayrac;
            ayrac = genelayar.barkodayraci.ToCharArray()[0];
            string barkodstr;
            Navigation.PopAsync();

            barkodstr = result.Text.Trim();

            if (txtbarkod.Text.Length < 5 && txtbarkod.Text.IndexOf(ayrac) > 0)
            {
                txtbarkod.Text += barkodstr;
            }
            else
            {
                txtbarkod.Text = barkodstr;
            }

            txtbarkod_Completed(null, null);
        });
    }

    private async void barkodbutton_Clicked(object sender, EventArgs e)
    {
        MobileBarcodeScanningOptions opt = new MobileBarcodeScanningOptions();
        opt.UseNativeScanning = false;

        opt.DelayBetweenContinuousScans = 1000;
        opt.DelayBetweenAnalyzingFrames = 1000;
        opt.AutoRotate = true;

        scanPage = new ZXingScannerPage(opt);
        // Runs for each decoded result; scanning is stopped first so no further results arrive
        // while the page closes.
        scanPage.OnScanResult += (Result result) =>
        {
            scanPage.IsScanning = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                char ayrac;
                ayrac = genelayar.barkodayraci.ToCharArray()[0];
                string barkodstr;
                Navigation.PopAsync();

                barkodstr = result.Text.Trim();

                // If the box already holds a short prefix with the separator after its first
                // character, such as a quantity and the separator, the scan is appended so that
                // quantity applies. Otherwise the scan replaces the text.
                if (txtbarkod.Text.Length < 5 && txtbarkod.Text.IndexOf(ayrac) > 0)
                {
                    txtbarkod.Text += barkodstr;
                }
                else
                {
                    txtbarkod.Text = barkodstr;
                }

                // Reuses the typed-entry path for matching and counting; that handler does not use
                // its sender or event arguments.
                txtbarkod_Completed(null, null);
            });
        };

        // The scanner is shown as a pushed page, and the result callback pops it again.
        await Navigation.PushAsync(scanPage);
    }
}
