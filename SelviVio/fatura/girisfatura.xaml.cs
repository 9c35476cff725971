/*
 * Runs the entry screen for the lines of a stock movement document (a hareket.fatura). It either
 * starts a new document from the header values in model.gecis or resumes one that is passed in. A
 * stock found by typed barcode, camera scan or list pick becomes a hareket.stokhar line in
 * fatura.satirlar, and each line also gets a display row in the ObservableCollection satirlar that
 * ListSatirlar shows. Both lists are kept in the same order, because deleting a line removes the
 * same index from each. Other pages report back through events, and their handlers add a line or
 * refresh the footer. Each refresh also saves the document as JSON through IBilgi unless demo mode
 * is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using SelviVio.hareket;
using SelviVio.listeler;

using ZXing;
using ZXing.Mobile;
using Newtonsoft.Json;
using SelviVio.bilgi;
using ZXing.Net.Mobile.Forms;


namespace SelviVio.fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class girisfatura : ContentPage
    {
        /// <summary>
        /// The document being edited; the constructor replaces it with the passed-in document when
        /// resuming.
        /// </summary>
        hareket.fatura fatura = new hareket.fatura();
        /// <summary>
        /// Display rows bound to ListSatirlar; each index must match the same index in
        /// fatura.satirlar, since SatirSil removes one position from both.
        /// </summary>
        ObservableCollection<model.harekettablo> satirlar = new ObservableCollection<model.harekettablo>();
        /// <summary>
        /// Recreated on every press of the scan button; the scan-result handlers stop it through
        /// this field.
        /// </summary>
        ZXingScannerPage scanPage;

        /// <summary>
        /// The stock returned by the last lookup or selection, which SatirEkle and SatirEkle2 read
        /// when building a line; lookups null it first so a stale stock is not reused.
        /// </summary>
        model.stok gelenstok;

        /// <summary>
        /// Raised from Kaydedildi so the opener can react to a completed save.
        /// </summary>
        public event EventHandler onBasarili;

        /// <summary>
        /// Posting helper; after each Yap call its hata flag and hatamesaj text tell whether the
        /// request failed.
        /// </summary>
        readonly postdata p = new postdata();
        /// <summary>
        /// A null argument starts a new document from model.gecis; a non-null one is taken as-is
        /// and its saved lines are redrawn.
        /// </summary>
        public girisfatura(hareket.fatura _f)
        {
            InitializeComponent();

            txtbarkod.Focus();

            this.Title = "Hareket Girişi";

            if (_f == null)
            {
                // Exchange rates and header fields come from model.gecis; kurno and depono are
                // derived through Util from the currency and depot names.
                this.fatura.USDKUR = model.gecis.usd;
                this.fatura.EURKUR = model.gecis.eur;
                this.fatura.Baslik.cari = model.gecis.cari;
                this.fatura.Baslik.tarih = model.gecis.tarih;
                this.fatura.Baslik.turadi = model.gecis.islemturu;
                this.fatura.Baslik.kuradi = model.gecis.islemdoviz;
                this.fatura.Baslik.kurtl = model.gecis.kurtl;
                this.fatura.Baslik.kurno = Util.KurNo(this.fatura.Baslik.kuradi);
                this.fatura.Baslik.depo = model.gecis.depokod;
                this.fatura.Baslik.depono = Util.DepoNo(this.fatura.Baslik.depo);
                // The depot number is also written into the user settings, not only into the
                // document header.
                genelayar.kullanici.depono = this.fatura.Baslik.depono;
                this.fatura.satismi = Util.SatisMi(this.fatura.Baslik.turadi);
                this.fatura.fis = model.gecis.fis;
                // A price list of 0 on the selected account zeroes the fifth, document-level
                // discount, which every new line copies into indirim5.
                if (model.gecis.cari.FIYATLISTESI == 0)
                {
                    this.fatura.indirim5 = 0;
                }



                // fis == 1 marks this kind of document with an orange background; lines added to
                // it also get a VAT rate of 0.
                if (this.fatura.fis == 1)
                {
                    this.BackgroundColor = Color.Orange;
                }


                // A new document has no lines, so the footer is filled with zero texts instead of
                // calling GenelAltYaz.
                alt_satir.Text = "Satır: " + "0";
                alt_parca.Text = "Parça: " + "0";
                alt_tltutar.Text = "TL: " + "0.00";
                alt_doviztutar.Text = this.fatura.Baslik.kuradi + ": " + "0.00";

                // Assigning ItemsSource is dispatched to the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ListSatirlar.ItemsSource = satirlar;
                });
            }
            else
            {
                // Resuming: a display row is rebuilt for each stored line, using the same
                // formatting as SatirEkle2.
                this.fatura = _f;

                if (this.fatura.fis == 1)
                {
                    this.BackgroundColor = Color.Orange;
                }
                foreach (var i in this.fatura.satirlar)
                {
                    model.harekettablo x = new model.harekettablo();
                    x.barkod = i.barkod.ToString();
                    x.aciklama = i.stokadi.ToString();
                    x.miktar = i.miktar.ToString();
                    // The format string is built at run time, so satirbasamak 2 gives "{0:N2}" and
                    // 1234.5 shows as 1,234.50 with the current culture's separators.
                    x.fiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", i.birimfiyat);
                    x.tutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", i.tutar);
                    x.dovizfiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", i.dovizbirimfiyat);
                    x.doviztutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", i.doviztutar);
                    x.doviz = this.fatura.Baslik.kuradi;
                    x.sira = i.sirano.ToString();
                    // Summary text such as "3 x 10.00 = 30.00", built from the already formatted
                    // quantity, price and amount.
                    x.hepsitutar = x.miktar + " x " + x.fiyat + " = " + x.tutar;
                    // Discount text followed by the VAT-inclusive amount, nettutar plus
                    // vergitutar.
                    x.indirimyazi = IndirimYaziVer(i) + "KDV'li: " + string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", i.nettutar + i.vergitutar);
                    x.satiraciklama = i.satiraciklama;
                    satirlar.Add(x);
                }
                ListSatirlar.ItemsSource = satirlar;
                // Fills the footer from the loaded totals and saves the document again.
                GenelAltYaz();
            }
        }

        /// <summary>
        /// Callback from the stokekle page opened by Ekle; that page has set gelenstok's temporary
        /// quantity and price, which SatirEkle uses.
        /// </summary>
        void SatirEklemeGeri(object sender, EventArgs e)
        {
            SatirEkle();
        }

        /// <summary>
        /// Callback from stoklistesi with the chosen stock as sender; the stock's own hareketadet
        /// is used as the quantity, because nothing assigns it here.
        /// </summary>
        async void SatirEklemeGeriYeni(object sender, EventArgs e)
        {
            gelenstok = (model.stok)sender;
            // With the stock warning setting on, a remaining quantity of zero or less needs a
            // "Yes" before the line is added; "No" adds nothing.
            if (gelenstok.KALAN <= 0 && genelayar.stokmiktaruyari)
            {
                if (await DisplayAlert("Uyarı", "Kod: " + gelenstok.KOD + "\nAdı: " + gelenstok.ADI + "\nAdet: " + gelenstok.KALAN + "\nBu stok yok\nDevam Edilsin mi?", "Evet", "Hayır"))
                {
                    SatirEkle2();
                }
            }
            else
            {
                SatirEkle2();
            }
        }

        /// <summary>
        /// Passes a completed save on to whoever subscribed to onBasarili.
        /// </summary>
        void Kaydedildi(object sender, EventArgs e)
        {
            onBasarili.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The sender's text is the barcode; it is put into the entry box and the same lookup as
        /// pressing Enter follows.
        /// </summary>
        async void GeriArabul(object sender, EventArgs e)
        {
            if (sender != null)
            {
                txtbarkod.Text = sender.ToString();
                if (genelayar.demo)
                {
                    await DemoBarkodBul();
                }
                else
                {
                    await BarkodBul();
                }
            }
        }

        /// <summary>
        /// Demo mode skips the server: a fixed embedded stock record is deserialized and the
        /// stokekle page opens, so the line is added later through SatirEklemeGeri.
        /// </summary>
        async Task DemoBarkodBul()
        {
            gelenstok = null;
            string x = " {  \t\"STOKNO\": 53084,  \t\"KOD\": \"1325920\",  \t\"ANABARKOD\": \"3M51 2K478 AG\",  \t\"ADI\": \"ANA MERKEZ HIDROLIK DEPO\",  \t\"BARKODNO\": 53084,  \t\"BARKOD\": \"3M51 2K478 AG-FOMOCO\",  \t\"BIRIM\": \"ADET\",  \t\"DEPARTMAN\": \"FOMOCO\",  \t\"KDV\": 18,  \t\"KALAN\": 0.0,  \t\"PKOD\": \"\",  \t\"DPKOD\": \"\",  \t\"URETICIKODU\": \"\",  \t\"FIYATNO\": 0,  \t\"FIYATCINS\": \"\",  \t\"FIYAT\": 0.0,  \t\"FIYATKUR\": null,  \t\"FIYATKDV\": \"\",  \t\"fiyatlar\": [{  \t\t\"fiyatno\": 1,  \t\t\"cins\": \"SATIŞ\",  \t\t\"fiyat\": 120.0,  \t\t\"kur\": \"TL\",  \t\t\"kdv\": \"DAHİL\"  \t},  \t{  \t\t\"fiyatno\": 1,  \t\t\"cins\": \"ALIŞ\",  \t\t\"fiyat\": 130.0,  \t\t\"kur\": \"TL\",  \t\t\"kdv\": \"HARİÇ\"  \t}],  \t\"depokalan\": 0.0  } ";
            gelenstok = JsonConvert.DeserializeObject<model.stok>(x);
            await Ekle();
        }
        /// <summary>
        /// Does nothing on a blank entry. The text may be "quantity*code", for example "3*ABC"
        /// gives miktar 3 and code ABC.
        /// </summary>
        async Task BarkodBul()
        {
            if (txtbarkod.Text.Trim() != "")
            {
                double miktar = 1;
                string aranan = txtbarkod.Text.Trim();
                // IndexOf > 0 ignores a star in the first position, so "*ABC" is searched as
                // typed. If the quantity part fails to parse, as in "x*ABC", miktar falls back to
                // 1 and the full text is searched.
                if (txtbarkod.Text.Trim().IndexOf('*') > 0)
                {
                    try
                    {
                        miktar = double.Parse(aranan.Split('*')[0]);
                        aranan = aranan.Split('*')[1];
                    }
                    catch
                    {
                        miktar = 1;
                    }
                }


                gelenstok = null;
                IsBusy = true;
                var barkodbul = new istekmodel.barkodbul(aranan);
                // The document's account number goes into the request together with the search
                // text.
                barkodbul.carino = (int)this.fatura.Baslik.cari.CARINO;
                // The box is cleared before the await, so the next code can be typed while the
                // request runs.
                txtbarkod.Text = "";
                string sonuc = await p.Yap("barkodbul.ashx", barkodbul.toJson());
                // On a request failure the error is shown, the busy flag is reset and the method
                // returns before deserializing anything.
                if (p.hata)
                {
                    await DisplayAlert("Hata", "Hata oluştu !\nHata:" + p.hatamesaj, "Tamam");
                    IsBusy = false;
                    return;
                }
                gelenstok = JsonConvert.DeserializeObject<model.stok>(sonuc);

                // A missing or non-positive STOKNO in the reply counts as not found.
                if (gelenstok.STOKNO != null && gelenstok.STOKNO > 0)
                {
                    if (gelenstok.KALAN <= 0 && genelayar.stokmiktaruyari)
                    {
                        if (await DisplayAlert("Uyarı", "Kod: " + gelenstok.KOD + "\nAdı: " + gelenstok.ADI + "\nAdet: " + gelenstok.KALAN + "\nBu stok yok\nDevam Edilsin mi?", "Evet", "Hayır"))
                        {
                            // The quantity parsed from the prefix is stored in hareketadet, which
                            // SatirEkle2 uses as the line quantity.
                            gelenstok.hareketadet = miktar;
                            SatirEkle2();
                        }
                    }
                    else
                    {
                        gelenstok.hareketadet = miktar;
                        SatirEkle2();
                    }
                }
                else
                {
                    await DisplayAlert("Hata", barkodbul.ara + "\nAranan Stok Bulunamadı !", "Tamam");
                }
                // Reached on found and not-found paths alike; focus returns to the box for the
                // next barcode.
                IsBusy = false;
                barkodbul = null;
                txtbarkod.Focus();
            }
        }
        /// <summary>
        /// Opens the stokekle page for the current stock with the document's fis and sale flags;
        /// the line is added when that page raises satirEkle.
        /// </summary>
        async Task Ekle()
        {
            var ekle = new stokekle.stokekle(gelenstok, fatura.fis, fatura.satismi);
            ekle.satirEkle += SatirEklemeGeri;
            await Navigation.PushAsync(ekle);
        }
        /// <summary>
        /// Enter in the barcode box runs the demo or server lookup.
        /// </summary>
        async void txtbarkod_Completed(object sender, EventArgs e)
        {
            if (genelayar.demo)
            {
                await DemoBarkodBul();
            }
            else
            {
                await BarkodBul();
            }
        }
        /// <summary>
        /// Builds a line from the values set on the stokekle page: discounts 1–4 come from the
        /// stock's price list and 5–8 from the document. Its display row gets no discount text or
        /// line description.
        /// </summary>
        void SatirEkle()
        {
            hareket.stokhar _s = new hareket.stokhar();
            _s.stokekle(gelenstok);
            _s.indirim1 = gelenstok.fiyatlistesi.ind1;
            _s.indirim2 = gelenstok.fiyatlistesi.ind2;
            _s.indirim3 = gelenstok.fiyatlistesi.ind3;
            _s.indirim4 = gelenstok.fiyatlistesi.ind4;
            _s.indirim5 = this.fatura.indirim5;
            _s.indirim6 = this.fatura.indirim6;
            _s.indirim7 = this.fatura.indirim7;
            _s.indirim8 = this.fatura.indirim8;
            _s.miktar = gelenstok.gecicimiktar;
            _s.birimfiyat = gelenstok.gecicifiyat;
            // Gross amount before the line calculation, for example 3 × 10 = 30.
            _s.tutar = _s.miktar * _s.birimfiyat;
            // The number from SiraNoVer is both sirano and satirno; sirano, compared as a string,
            // is how editing and deleting find the line again.
            _s.sirano = this.fatura.SiraNoVer();
            _s.satirno = _s.sirano;
            _s.depono = this.fatura.Baslik.depono;
            _s.kurtl = this.fatura.Baslik.kurtl;
            _s.carino = this.fatura.Baslik.cari.CARINO.Value;
            // Only fis 0 uses the stock's VAT rate; any other fis value gives the line a rate of
            // 0.
            if (fatura.fis == 0)
            {
                _s.kdv = gelenstok.KDV;
            }
            else
            {
                _s.kdv = 0;
            }
            // The line is calculated first and the document after adding it, so the Dip totals
            // that GenelAltYaz reads include the new line.
            _s.Hesapla();
            this.fatura.satirlar.Add(_s);
            this.fatura.Hesapla();

            model.harekettablo x = new model.harekettablo();
            x.barkod = _s.barkod.ToString();
            x.aciklama = _s.stokadi.ToString();
            x.miktar = _s.miktar.ToString();
            x.fiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", _s.birimfiyat);
            x.tutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", _s.tutar);
            x.dovizfiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", _s.dovizbirimfiyat);
            x.doviztutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", _s.doviztutar);
            x.doviz = this.fatura.Baslik.kuradi;
            x.sira = _s.sirano.ToString();
            x.hepsitutar = x.miktar + " x " + x.fiyat + " = " + x.tutar;
            satirlar.Add(x);
            GenelAltYaz();
        }
        /// <summary>
        /// Joins each positive discount with "+". For example indirim1 10 and indirim5 5 give "İsk
        /// %+10+5  Net Tutar: …"; with no positive discount it returns an empty string.
        /// </summary>
        string IndirimYaziVer(hareket.stokhar satir)
        {
            string x = "";
            if(satir.indirim1>0) {x = x + "+" + satir.indirim1.ToString(); }
            if (satir.indirim2 > 0) { x = x + "+" + satir.indirim2.ToString(); }
            if (satir.indirim3 > 0) { x = x + "+" + satir.indirim3.ToString(); }
            if (satir.indirim4 > 0) { x = x + "+" + satir.indirim4.ToString(); }
            if (satir.indirim5 > 0) { x = x + "+" + satir.indirim5.ToString(); }
            if (satir.indirim6 > 0) { x = x + "+" + satir.indirim6.ToString(); }
            if (satir.indirim7 > 0) { x = x + "+" + satir.indirim7.ToString(); }
            if (satir.indirim8 > 0) { x = x + "+" + satir.indirim8.ToString(); }
            if (x.Length > 0)
            {
             x = "İsk %" + x + "  Net Tutar: " + string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", satir.nettutar) + "  ";
            }
            return x;
        }
        /// <summary>
        /// Same steps as SatirEkle, but the quantity comes from hareketadet and the unit price from
        /// the stock's price list; the display row also gets the discount text and line
        /// description.
        /// </summary>
        void SatirEkle2()
        {
            hareket.stokhar _s = new hareket.stokhar();
            _s.stokekle(gelenstok);
            _s.indirim1 = gelenstok.fiyatlistesi.ind1;
            _s.indirim2 = gelenstok.fiyatlistesi.ind2;
            _s.indirim3 = gelenstok.fiyatlistesi.ind3;
            _s.indirim4 = gelenstok.fiyatlistesi.ind4;
            _s.indirim5 = this.fatura.indirim5;
            _s.indirim6 = this.fatura.indirim6;
            _s.indirim7 = this.fatura.indirim7;
            _s.indirim8 = this.fatura.indirim8;
            _s.miktar = gelenstok.hareketadet;
            _s.birimfiyat = gelenstok.fiyatlistesi.fiyat;
            _s.tutar = _s.miktar * _s.birimfiyat;
            _s.sirano = this.fatura.SiraNoVer();
            _s.satirno = _s.sirano;
            _s.depono = this.fatura.Baslik.depono;
            _s.kurtl = this.fatura.Baslik.kurtl;
            _s.carino = this.fatura.Baslik.cari.CARINO.Value;
            if (fatura.fis == 0)
            {
                _s.kdv = gelenstok.KDV;
            }
            else
            {
                _s.kdv = 0;
            }

            _s.Hesapla();
            this.fatura.satirlar.Add(_s);
            this.fatura.Hesapla();

            model.harekettablo x = new model.harekettablo();
            x.barkod = _s.barkod.ToString();
            x.aciklama = _s.stokadi.ToString();
            x.miktar = _s.miktar.ToString();
            x.fiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", _s.birimfiyat);
            x.tutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", _s.tutar);
            x.dovizfiyat = string.Format("{0:N" + genelayar.satirbasamak.ToString() + "}", _s.dovizbirimfiyat);
            x.doviztutar = string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", _s.doviztutar);
            x.doviz = this.fatura.Baslik.kuradi;
            x.sira = _s.sirano.ToString();
            x.hepsitutar = x.miktar + " x " + x.fiyat + " = " + x.tutar;
            x.indirimyazi = IndirimYaziVer(_s)+"KDV'li: "+string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", _s.nettutar + _s.vergitutar);
            x.satiraciklama = _s.satiraciklama;
            satirlar.Add(x);
            GenelAltYaz();
        }
        /// <summary>
        /// Footer counts and totals come from fatura.Dip, so fatura.Hesapla must have run first.
        /// Each call also saves the document.
        /// </summary>
        void GenelAltYaz()
        {
            alt_satir.Text = "Satır: " + fatura.satirlar.Count.ToString();
            alt_parca.Text = "Parça: " + fatura.Dip.toplamadet.ToString();
            alt_tltutar.Text = "TL: " + string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", fatura.Dip.geneltoplam);
            alt_doviztutar.Text = fatura.Baslik.kuradi + ": " + string.Format("{0:N" + genelayar.tutarbasamak.ToString() + "}", fatura.Dip.dovizgeneltoplam);
            KaydetJsonFatura();
        }
        /// <summary>
        /// Edits a row's description through its context menu. Cancel returns null, so ?? keeps the
        /// old text; input is limited to 50 characters and copied to the line with the same sirano.
        /// </summary>
        async void MenuItem_Aciklama_Gir(object sender, EventArgs e)
        {
            if (sender != null)
            {
                MenuItem gelenmenu = sender as MenuItem;
                var x = gelenmenu.BindingContext as model.harekettablo;
                x.satiraciklama = await DisplayPromptAsync("Açıklama", "Satır Açıklama Giriniz", "Tamam", "Vazgeç", null, 50, Keyboard.Plain, x.satiraciklama) ?? x.satiraciklama;
                fatura.satirlar.Find(s => s.sirano.ToString() == x.sira).satiraciklama = x.satiraciklama;
                x = null;
            }
        }
        /// <summary>
        /// Opens the line discount page for the selected row; SatirIndirimGeri refreshes the footer
        /// when that page reports back.
        /// </summary>
        void MenuItem_SatirIndirimleri(object sender, EventArgs e)
        {
            if (ListSatirlar.SelectedItem != null)
            {
                model.harekettablo item = ListSatirlar.SelectedItem as model.harekettablo;
                var satirindirim = new satirindirimform(this.fatura, item);
                satirindirim.onSatirIndirim += SatirIndirimGeri;
                Navigation.PushAsync(satirindirim);
            }
        }
        /// <summary>
        /// Called by the line discount page; refreshes the footer and saves.
        /// </summary>
        void SatirIndirimGeri(object sender, EventArgs e)
        {
            GenelAltYaz();
        }
        /// <summary>
        /// Opens the same line discount page, but for the row whose context menu was used.
        /// </summary>
        void MenuItem_Clicked(object sender, EventArgs e)
        {
            if (sender != null)
            {
                MenuItem gelenmenu = sender as MenuItem;
                var x = gelenmenu.BindingContext as model.harekettablo;
                var satirindirim = new satirindirimform(this.fatura, x);
                satirindirim.onSatirIndirim += SatirIndirimGeri;
                Navigation.PushAsync(satirindirim);
            }
        }
        /// <summary>
        /// The row comes from the menu item's BindingContext; its sira identifies the line to
        /// delete.
        /// </summary>
        async void MenuItem_Sil(object sender, EventArgs e)
        {
            if (sender != null)
            {
                MenuItem gelenmenu = sender as MenuItem;
                var x = gelenmenu.BindingContext as model.harekettablo;
                await SatirSil(x.sira, x);
            }
        }
        /// <summary>
        /// Finds the line's index in fatura.satirlar by sirano and, after confirmation, removes
        /// that index from both lists. Nothing happens if no line matches.
        /// </summary>
        async Task SatirSil(string _sira, model.harekettablo _al)
        {


            int seciliindex = 0;
            hareket.stokhar silinecek = null;
            for (int i = 0; i < fatura.satirlar.Count; i++)
            {
                if (_sira == fatura.satirlar[i].sirano.ToString())
                {
                    silinecek = fatura.satirlar[i];
                    seciliindex = i;
                    break;
                }
            }
            if (silinecek != null)
            {
                if (await DisplayAlert("Soru", "Bu Satır Silinsinmi ?\nBarkod: " + _al.barkod + "\nMiktar: " + _al.miktar, "Evet", "Hayır"))
                {
                    satirlar.RemoveAt(seciliindex);
                    fatura.satirlar.RemoveAt(seciliindex);

                    // Totals are recalculated before the footer refresh, which also saves the
                    // shortened document.
                    fatura.Hesapla();
                    GenelAltYaz();
                    await DisplayAlert("Bilgi", "Satır Silindi !", "Kapat");

                }
            }
        }

        /// <summary>
        /// Opens the document-wide discount page; GenelIndirimGeri refreshes the footer when it
        /// reports back.
        /// </summary>
        void MenuItem_GenelIndirim(object sender, EventArgs e)
        {
            var ayargenel = new faturagenelindirim(this.fatura);
            ayargenel.onGenelIndirim += GenelIndirimGeri;
            Navigation.PushAsync(ayargenel);
        }
        void GenelIndirimGeri(object sender, EventArgs e)
        {
            GenelAltYaz();
        }
        /// <summary>
        /// Shows the document totals page; it gets no callback, so the footer is not refreshed from
        /// it.
        /// </summary>
        void MenuItem_GenelTutar(object sender, EventArgs e)
        {
            Navigation.PushAsync(new faturadipbilgi(this.fatura));
        }
        /// <summary>
        /// The save page opens only when the document has at least one line.
        /// </summary>
        async void btnirsaliye_Clicked(object sender, EventArgs e)
        {
            if (fatura.satirlar.Count > 0)
            {
                var _sec = new faturkaydet(fatura);
                await Navigation.PushAsync(_sec);
            }
        }
        /// <summary>
        /// Hands the document's JSON to the platform IBilgi service; demo documents are never
        /// saved.
        /// </summary>
        void KaydetJsonFatura()
        {
            if (genelayar.demo == false)
            {
                DependencyService.Get<IBilgi>().KaydetFatura(this.fatura.toJson());
            }
        }

        /// <summary>
        /// Opens the stock list; a picked stock comes back through SatirEklemeGeriYeni.
        /// </summary>
        async void tusbarkod_Clicked(object sender, EventArgs e)
        {
            var sec = new stoklistesi();
            sec.satirEkle += SatirEklemeGeriYeni;
            await Navigation.PushAsync(sec);
        }
        /// <summary>
        /// Clears the selection right away so a tapped row does not stay highlighted.
        /// </summary>
        void ListSatirlar_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender != null)
            {
                (sender as ListView).SelectedItem = null;
            }
        }
        /// <summary>
        /// Scan-result handler: stops scanning, then on the UI thread closes the scanner, puts the
        /// trimmed text in the box and runs the server lookup.
        /// </summary>
        void vg(Result result)
        {
            scanPage.IsScanning = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopAsync();

                var _barkod = result.Text.Trim();
                txtbarkod.Text = _barkod;
                BarkodBul();

            });
        }
        async void barkodbutton_Clicked(object sender, EventArgs e)
        {
            /*Scan Settingleri*/
            var options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<BarcodeFormat>
                {
                    BarcodeFormat.All_1D,
                    BarcodeFormat.QR_CODE,
                    BarcodeFormat.DATA_MATRIX,
                    BarcodeFormat.AZTEC,
                    BarcodeFormat.PDF_417
                },
                UseNativeScanning = false,
                DelayBetweenContinuousScans = 1000,
                DelayBetweenAnalyzingFrames = 1000,
                AutoRotate = true
            };

            // A new scanner page with these options is created on every press and stored in
            // scanPage.
            scanPage = new ZXingScannerPage(options);



            // IsScanning is turned off first so continuous scanning delivers no more results.
            // Closing the page and the lookup run on the UI thread because they touch navigation
            // and controls.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    Navigation.PopAsync();

                    var _barkod = result.Text.Trim();
                    txtbarkod.Text = _barkod;
                    // BarkodBul does the lookup, the stock warning and the line add, just as for a
                    // typed code.
                    await BarkodBul();

                });
            };
            await Navigation.PushAsync(scanPage);

        }
    }
}
