/*
 * Shows and edits the four percentage discounts of one invoice line. The constructor finds the
 * stock movement whose line number matches the table row. It fills the rate and amount fields from
 * that movement and shows the barcode and description. When the rate entry completes, all four
 * rates are parsed and the invoice is recalculated. Subscribers are then notified and the fields
 * are refreshed with the recomputed amounts.
 */
using SelviVio.model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class satirindirimform : ContentPage
    {
        /// <summary>
        /// Raised after each successful recalculation, so a subscriber must be attached before a
        /// change is submitted.
        /// </summary>
        public event System.EventHandler onSatirIndirim;
        hareket.fatura fatura;
        harekettablo al;
        hareket.stokhar _stokhar;
        public satirindirimform(hareket.fatura _fatura, harekettablo _al)
        {
            InitializeComponent();
            fatura = _fatura;
            al = _al;
            SatirBul();
            SatirIndirimGetir();
            lblbarkod.Text = al.barkod;
            lblstokadi.Text = al.aciklama;
        }

        private void SatirBul()
        {
            string sira = al.sira;
            for (int i = 0; i < fatura.satirlar.Count; i++)
            {
                // The match compares text, so a sira of "3" matches sirano 3.
                if (sira == fatura.satirlar[i].sirano.ToString())
                {
                    _stokhar = fatura.satirlar[i];
                    break;
                }
            }
        }

        private void SatirIndirimGetir()
        {
            sindirim1.Text = _stokhar.indirim1.ToString();
            sindirim2.Text = _stokhar.indirim2.ToString();
            sindirim3.Text = _stokhar.indirim3.ToString();
            sindirim4.Text = _stokhar.indirim4.ToString();

            // Amounts use the configured amount decimal places, while rates use the default number
            // text.
            stindirim1.Text = Util.Formatla(_stokhar.indirim1tutar, genelayar.tutarbasamak);
            stindirim2.Text = Util.Formatla(_stokhar.indirim2tutar, genelayar.tutarbasamak);
            stindirim3.Text = Util.Formatla(_stokhar.indirim3tutar, genelayar.tutarbasamak);
            stindirim4.Text = Util.Formatla(_stokhar.indirim4tutar, genelayar.tutarbasamak);
        }
        private void SatirIndirimDegistir()
        {
            // Parsing stops at the first invalid field, so earlier rates may already be
            // overwritten when the alert shows. The invoice is not recalculated in that case.
            try
            {
                _stokhar.indirim1 = double.Parse(sindirim1.Text);
                _stokhar.indirim2 = double.Parse(sindirim2.Text);
                _stokhar.indirim3 = double.Parse(sindirim3.Text);
                _stokhar.indirim4 = double.Parse(sindirim4.Text);
            }
            catch (FormatException)
            {
                DisplayAlert("Hata", "Lütfen Geçerli Bir Sayı Giriniz !", "Tamam");
                return;
            }
            // Totals are recalculated before notifying, so listeners and the refreshed amount
            // fields both see the new values.
            fatura.Hesapla();
            onSatirIndirim(this, EventArgs.Empty);
            SatirIndirimGetir();
        }

        private void sindirim1_Completed(object sender, EventArgs e)
        {
            SatirIndirimDegistir();
        }
    }
}
