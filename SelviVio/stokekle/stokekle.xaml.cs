/*
 * Shows a page where one stock item's quantity and unit price are entered before the item is added
 * as a line. The constructor stores the item and the flags, then fills the screen from the item
 * and from the shared rates in gecis. Picking an entry from the item's price list, or finishing
 * any of the three price fields, rewrites all three fields so they stay in step through the eur
 * and kurtl rates. The add button parses the TL price and the quantity onto the same stok object,
 * checks them, raises satirEkle and closes the page; the cancel button only closes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.stokekle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class stokekle : ContentPage
    {
        /// <summary>
        /// When this is 1, the constructor locks the VAT toggle on, so FiyatHesapla always takes
        /// its VAT-inclusive branch.
        /// </summary>
        int fismi;
        /// <summary>
        /// The item being shown and edited. tusekle_Clicked writes the entered price and quantity
        /// into it, so a satirEkle handler reads them from this same object.
        /// </summary>
        public SelviVio.model.stok stok;
        /// <summary>
        /// The negative-stock check in tusekle_Clicked can stop a line only when this is true.
        /// </summary>
        bool satismi = true;
        public stokekle(SelviVio.model.stok _stok, int _fismi,bool _satismi)
        {
            InitializeComponent();

            fismi = _fismi;
            stok = _stok;
            satismi = _satismi;

            if (fismi == 1)
            {
                chkkdv.IsToggled = true;
                chkkdv.IsEnabled = false;
            }

            // Called only after the fields are set, because EkranaYaz reads stok.
            EkranaYaz();
        }
        void EkranaYaz()
        {
            lbladi.Text = "Adı: " + stok.ADI;
            lblbarkod.Text = "Barkod: " + stok.BARKOD;
            lblkalan.Text = "Kalan: " + stok.depokalan;
            ListFiyatlar.ItemsSource = stok.fiyatlar;
            lbldoviz.Text = SelviVio.model.gecis.islemdoviz;
            
            // Transfer slips carry no price, so the three price fields are hidden and left
            // unfilled.
            if (SelviVio.model.gecis.islemturu == "Depo Transfer Fişi")
            {
                txttlfiyat.IsVisible = false;
                txtdovizfiyat.IsVisible = false;
                txteurfiyat.IsVisible = false;
                return;
            }
            double fiyat = 0;
            double dfiyat = 0;
            double efiyat = 0;

            // The starting price comes from the item's price-list entry and ignores the VAT
            // toggle. It is rounded to satirbasamak digits, and the two foreign values are derived
            // from the rounded figure.
            fiyat = Math.Round(stok.fiyatlistesi.fiyat, SelviVio.genelayar.satirbasamak);

            efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
            dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);

            txttlfiyat.Text = fiyat.ToString();
            txtdovizfiyat.Text = dfiyat.ToString();
            txteurfiyat.Text = efiyat.ToString();
        }

        /// <summary>
        /// Raised with empty arguments once the input passes every check. It is invoked directly,
        /// so a handler must be attached before the add button is used.
        /// </summary>
        public event EventHandler satirEkle;

        private async void tusekle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // double.Parse uses the current culture. Any parse failure, including empty text,
                // shows the alert and keeps the page open.
                stok.gecicifiyat = double.Parse(txttlfiyat.Text.Trim());
                stok.gecicimiktar = double.Parse(txtmiktar.Text.Trim());
            }
            catch
            {
                await DisplayAlert("Hata", "Hata Oluştu Lütfen Sayıları Kontrol Ediniz !", "Tamam");
                return;
            }
            // A zero or negative quantity is refused; the price is not range-checked.
            if (stok.gecicimiktar<=0)
            {
                await DisplayAlert("Hata", "Hata Oluştu Lütfen Sayıları Kontrol Ediniz !", "Tamam");
                return;
            }
             
            // Blocking applies only to sales, and only when the user's eksisatis setting is 1.
            // Example: depokalan 5 and quantity 7 give -2, so the line is refused.
            if (satismi == true && SelviVio.genelayar.kullanici.eksisatis == 1)
            {
                if ((stok.depokalan - stok.gecicimiktar) < 0)
                {
                    await DisplayAlert("Hata", "Stok Eksiye Düşüyor Satış Yapılamaz !", "Tamam");
                    return;

                }
            }
            // The values are already on stok when the event fires, and the page is popped only
            // after the handlers return.
            satirEkle(this,EventArgs.Empty);
            await Navigation.PopAsync();
        }

        private void ListFiyatlar_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                model.stokfiyat sf = e.SelectedItem as model.stokfiyat;
                // Clearing the selection lets the same row be tapped again. The null selection
                // event that the clearing raises is ignored by the check above.
                FiyatHesapla(sf);
                (sender as ListView).SelectedItem = null;
            }           
        }

        private async void tusvazgec_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Converts a price-list entry to a TL figure that matches the VAT toggle. With the toggle
        /// off, prices are net, so DAHİL entries are divided by 1 + KDV/100. With it on, prices are
        /// gross, so HARİÇ entries are multiplied by that factor. USD and EUR entries are also
        /// multiplied by gecis.usd or gecis.eur. The other two fields are derived from the TL
        /// result. An entry whose kur is not TL, USD or EUR leaves all three at 0.
        /// </summary>
        void FiyatHesapla(model.stokfiyat f)
        {
            double fiyat = 0, dfiyat = 0, efiyat = 0;
            if (chkkdv.IsToggled == false)
            {
                if (f.kur == "TL")
                {
                    if (f.kdv=="DAHİL")
                    {
                        // Example: 118 with KDV 18 gives 118 / 1.18 = 100.
                        fiyat = Math.Round(f.fiyat / ((stok.KDV / 100.0) + 1), SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        // Any kdv value other than DAHİL is taken as already net, and this TL
                        // value is used without rounding.
                        fiyat = f.fiyat;
                    }


                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
                if (f.kur == "USD")
                {
                    if (f.kdv == "DAHİL")
                    {
                        fiyat = Math.Round((f.fiyat / ((stok.KDV / 100.0) + 1)) * SelviVio.model.gecis.usd, SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        fiyat = Math.Round(f.fiyat * SelviVio.model.gecis.usd, SelviVio.genelayar.satirbasamak);
                    }
                    
                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
                if (f.kur == "EUR")
                {
                    if (f.kdv == "DAHİL")
                    {
                        fiyat = Math.Round((f.fiyat / ((stok.KDV / 100.0) + 1)) * SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        fiyat = Math.Round(f.fiyat * SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    }

                     
                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
            }

            if (chkkdv.IsToggled == true)
            {
                if (f.kur == "TL")
                {
                    if (f.kdv == "HARİÇ")
                    {
                        // Example: 100 with KDV 18 gives 100 * 1.18 = 118.
                        fiyat = Math.Round(f.fiyat * ((stok.KDV / 100.0) + 1), SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        fiyat =f.fiyat ;
                    }


                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
                if (f.kur == "USD")
                {
                    if (f.kdv == "HARİÇ")
                    {
                        // VAT is added before the USD rate is applied. With KDV 18 and usd 30, a
                        // price of 10 becomes 10 * 1.18 * 30 = 354.
                        fiyat = Math.Round(f.fiyat * ((stok.KDV / 100.0) + 1) * SelviVio.model.gecis.usd, SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        fiyat = Math.Round(f.fiyat *  SelviVio.model.gecis.usd, SelviVio.genelayar.satirbasamak);
                    }
                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);

                }
                if (f.kur == "EUR")
                {
                    if (f.kdv == "HARİÇ")
                    {
                        fiyat = Math.Round(f.fiyat * ((stok.KDV / 100.0) + 1) * SelviVio.model.gecis.eur , SelviVio.genelayar.satirbasamak);
                    }
                    else
                    {
                        fiyat = Math.Round(f.fiyat * SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    }

                   
                    efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                    dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
            }

            txtdovizfiyat.Text = dfiyat.ToString();
            txteurfiyat.Text = efiyat.ToString();
            txttlfiyat.Text = fiyat.ToString();
        }

        /// <summary>
        /// Moves the cursor on after the quantity is entered. On transfer slips the price fields
        /// are hidden, so focus stays on the quantity.
        /// </summary>
        private void txtmiktar_Completed(object sender, EventArgs e)
        {
            if (SelviVio.model.gecis.islemturu== "Depo Transfer Fişi")
            {
                txtmiktar.Focus();
                return;
            }
          
            txttlfiyat.Focus();
        }

        private void txttlfiyat_Completed(object sender, EventArgs e)
        {
            TLDenHesapla("TL");
        }

        private void txtdovizfiyat_Completed(object sender, EventArgs e)
        {
            TLDenHesapla("DOVIZ");
        }

        private void txteurfiyat_Completed(object sender, EventArgs e)
        {
            TLDenHesapla("EUR");
        }


        /// <summary>
        /// Recomputes the other two price fields from the one the user just finished, with TL as
        /// the pivot: DOVIZ and EUR input is first turned into TL, then both foreign values are
        /// derived from that TL. Any other KUR value leaves all three at 0.
        /// </summary>
        void TLDenHesapla(string KUR)
        {
            double fiyat = 0;
            double dfiyat = 0;
            double efiyat = 0;

            if (KUR=="TL")
            {
                try
                {
                    fiyat = double.Parse(txttlfiyat.Text);
                }
                catch
                {
                    // Text that cannot be parsed becomes 0, so all three fields are reset to 0 and
                    // no error is shown.
                    fiyat = 0;
                }
                
                efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                dfiyat = Math.Round(fiyat/ SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
            }

            if (KUR == "DOVIZ")
            {
                try
                {
                    // The doviz value is converted to TL with kurtl and then re-derived from the
                    // rounded TL. Example with satirbasamak 2 and kurtl 30: typing 1.234 gives TL
                    // 37.02, and the doviz field becomes 1.23.
                    fiyat = Math.Round(double.Parse(txtdovizfiyat.Text) * SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
                }
                catch
                {
                    fiyat = 0;
                }
                efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
            }

            if (KUR == "EUR")
            {
                try
                {
                    fiyat = Math.Round(double.Parse(txteurfiyat.Text) * SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                }
                catch
                {
                    fiyat = 0;
                }
                efiyat = Math.Round(fiyat / SelviVio.model.gecis.eur, SelviVio.genelayar.satirbasamak);
                dfiyat = Math.Round(fiyat / SelviVio.model.gecis.kurtl, SelviVio.genelayar.satirbasamak);
            }

            // All three fields are overwritten, including the one just typed into.
            txtdovizfiyat.Text = dfiyat.ToString();
            txteurfiyat.Text = efiyat.ToString();
            txttlfiyat.Text = fiyat.ToString();
        }
    }
}
