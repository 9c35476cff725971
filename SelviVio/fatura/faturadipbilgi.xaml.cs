/*
 * Shows the footer totals of an invoice passed in by the caller as read-only formatted labels, in
 * both the local amount and the foreign-currency amount. The constructor stores the invoice and
 * fills the labels once, so later changes to the invoice do not reach the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using Newtonsoft.Json;
using System.Net.Http;
using ZXing;
using ZXing.Mobile;

namespace SelviVio.fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class faturadipbilgi : ContentPage
    {
        hareket.fatura fatura;
        
        public faturadipbilgi(hareket.fatura _fatura)
        {
            // Must run before Yaz, since it creates the labels that Yaz writes to.
            InitializeComponent();
            
            fatura = _fatura;
            Yaz();
        }

       

                     

        /// <summary>
        /// Needs a non-null invoice with a non-null Dip, or the first read throws.
        /// </summary>
        private void Yaz()
                {
                    
             lbaratoplam.Text = Util.Formatla(fatura.Dip.aratoplam, genelayar.tutarbasamak);
                   lbltoplamindirim.Text = Util.Formatla(fatura.Dip.indirimtoplam, genelayar.tutarbasamak);
                    lbltoplamvergi.Text = Util.Formatla(fatura.Dip.vergitutar, genelayar.tutarbasamak);
                    lblgeneltoplam.Text = Util.Formatla(fatura.Dip.geneltoplam, genelayar.tutarbasamak);
                    // The foreign-currency totals are formatted with the same digit setting as the
                    // local ones.
                    lbdaratoplam.Text = Util.Formatla(fatura.Dip.dovizaratoplam, genelayar.tutarbasamak);
                    lbldtoplamindirim.Text = Util.Formatla(fatura.Dip.dovizindirimtoplam, genelayar.tutarbasamak);
                    lbldtoplamvergi.Text = Util.Formatla(fatura.Dip.dovizvergitutar, genelayar.tutarbasamak);
                    lbldgeneltoplam.Text = Util.Formatla(fatura.Dip.dovizgeneltoplam, genelayar.tutarbasamak);
        }

        

    }
}
