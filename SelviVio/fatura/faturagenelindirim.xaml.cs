/*
 * Edits the four invoice-wide discount rates (indirim5–indirim8) of an invoice and shows the
 * discount amount each one produces. On construction the entries are filled from the invoice, and
 * the amounts are summed over its lines. When the first entry completes, all four texts are parsed
 * into the invoice and copied onto every line. Then each line and the invoice are recalculated,
 * subscribers are notified, and the display is refreshed.
 */
using SelviVio.hareket;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class faturagenelindirim : ContentPage
    {
        /// <summary>
        /// Every read and write on this page goes through this invoice, whose rates are copied down
        /// to its lines.
        /// </summary>
        SelviVio.hareket.fatura fatura;

        public event EventHandler onGenelIndirim = null;

        public faturagenelindirim(SelviVio.hareket.fatura _fat)
        {
            InitializeComponent ();
            fatura = _fat;
            GenelDipGetir();
        }

        void GenelDipGetir()
        {
            gindirim1.Text = fatura.indirim5.ToString();
            gindirim2.Text = fatura.indirim6.ToString();
            gindirim3.Text = fatura.indirim7.ToString();
            gindirim4.Text = fatura.indirim8.ToString();

            // Amounts come from summing the lines, so they reflect whatever each line's Hesapla
            // last produced.
            gtindirim1.Text = Util.Formatla(IndirimGetir(5), genelayar.tutarbasamak);
            gtindirim2.Text = Util.Formatla(IndirimGetir(6), genelayar.tutarbasamak);
            gtindirim3.Text = Util.Formatla(IndirimGetir(7), genelayar.tutarbasamak);
            gtindirim4.Text = Util.Formatla(IndirimGetir(8), genelayar.tutarbasamak);

        }

        /// <summary>
        /// The loop adds the line field chosen by no, so a number outside 1–8, or an invoice with
        /// no lines, returns 0. Example: lines with indirim5tutar 3 and 4 give 7 for no 5.
        /// </summary>
        double IndirimGetir(int no)
        {
            double toplam = 0;

            for (int k = 0; k < fatura.satirlar.Count; k++)
            {
                if (no == 1) toplam += fatura.satirlar[k].indirim1tutar;
                if (no == 2) toplam += fatura.satirlar[k].indirim2tutar;
                if (no == 3) toplam += fatura.satirlar[k].indirim3tutar;
                if (no == 4) toplam += fatura.satirlar[k].indirim4tutar;

                if (no == 5) toplam += fatura.satirlar[k].indirim5tutar;
                if (no == 6) toplam += fatura.satirlar[k].indirim6tutar;
                if (no == 7) toplam += fatura.satirlar[k].indirim7tutar;
                if (no == 8) toplam += fatura.satirlar[k].indirim8tutar;

            }
            return toplam;
        }

        void IndirimUygulaDip()
        {
            for (int k = 0; k < fatura.satirlar.Count; k++)
            {
                fatura.satirlar[k].indirim5 = fatura.indirim5;
                fatura.satirlar[k].indirim6 = fatura.indirim6;
                fatura.satirlar[k].indirim7 = fatura.indirim7;
                fatura.satirlar[k].indirim8 = fatura.indirim8;

                // Each line is recalculated only after its rates are set, so its amounts use the
                // new values.
                fatura.satirlar[k].Hesapla();
            }
        }

        void GenelDipDegistir()
        {
            try
            {
                // If a later entry fails to parse, the rates already assigned stay changed, but
                // the lines are not updated.
                fatura.indirim5  = double.Parse(gindirim1.Text);
                fatura.indirim6  = double.Parse(gindirim2.Text);
                fatura.indirim7  = double.Parse(gindirim3.Text);
                fatura.indirim8  = double.Parse(gindirim4.Text);
            }
            catch (FormatException)
            {
                DisplayAlert("Hata", "Lütfen Geçerli Bir Sayı Giriniz !", "Tamam");
                return;
            }

            IndirimUygulaDip(); 
            // The invoice is recalculated after its lines so that its totals include the new line
            // amounts.
            fatura.Hesapla();

            onGenelIndirim.Invoke(this, EventArgs.Empty);
            GenelDipGetir();
        }

        private void gindirim1_Completed(object sender, EventArgs e)
        {
            GenelDipDegistir();
        }
    }
}
