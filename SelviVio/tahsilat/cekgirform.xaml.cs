/*
 * Lets the user enter or edit the cheque details held in the CekBilgisi object of the tahsilatgir
 * it is given. The constructor fills the fields from that object, and each time the page appears
 * it loads the bank list from the server into the picker. Saving checks that every field is
 * filled, writes the trimmed values back to the same object, sets tamam and returns to the
 * previous page.
 */
using Plugin.SimpleAudioPlayer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.tahsilat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class cekgirform : ContentPage
    {
        /// <summary>
        /// Shared request helper: BankalariGetir reads its hata flag after each Yap call.
        /// </summary>
        readonly postdata p = new postdata();
        tahsilatgir tah;
        public cekgirform(tahsilatgir _tah)
        {
            InitializeComponent();
            tah = _tah;
            IlkDegerleriYaz();
        }
        /// <summary>
        /// Runs every time the page is shown, so the bank list is reloaded and the picker goes back
        /// to its first entry.
        /// </summary>
        protected override async void OnAppearing()
        {
            await BankalariGetir();
        }

        /// <summary>
        /// Bank name is not copied here, because it is chosen from the picker once the list has
        /// loaded.
        /// </summary>
        private void IlkDegerleriYaz()
        {
            dateTimePicker1.Date = tah.CekBilgisi.vade;
            txtsubeadi.Text = tah.CekBilgisi.subeadi;
            txtcekno.Text = tah.CekBilgisi.cekno;
            txthesapno.Text = tah.CekBilgisi.hesapno;
            txtkeside.Text = tah.CekBilgisi.kesideyeri;
            txtsubeno.Text = tah.CekBilgisi.subeno;
        }

        private async Task BankalariGetir()
        {
            IsBusy = true;

            string sonuc = await p.Yap("genelbankalistesi.ashx", "{'al':1}");
            // Cleared before the error check, so a failed request leaves the picker empty and
            // Kontrol then blocks saving.
            combankaadi.Items.Clear();
            if (p.hata == false)
            {
                // A reply of five characters or fewer counts as no list; "A;B;C" would give three
                // picker items.
                if (sonuc.Length > 5)
                {
                    string[] dizi = sonuc.Split(';');
                    combankaadi.Items.Clear();
                    foreach (string item in dizi)
                    {
                        combankaadi.Items.Add(item);
                    }
                    if (combankaadi.Items.Count > 0)
                        combankaadi.SelectedIndex = 0;
                }
            }
            IsBusy = false;

        }


        /// <summary>
        /// Checks the fields in a fixed order and alerts only for the first blank one; a picker
        /// with no selection counts as blank.
        /// </summary>
        private async Task<bool> Kontrol()
        {

            if (txtsubeno.Text.Trim() == "")
            {
                await DisplayAlert("Hata", "ŞubeNo Boş Olamaz !", "Kapat");
            }
            else if (txtsubeadi.Text.Trim() == "")
            {
                await DisplayAlert("Hata", "ŞubeAdı Boş Olamaz !", "Kapat");

            }
            else if (txtkeside.Text.Trim() == "")
            {
                await DisplayAlert("Hata", "Keşide Boş Olamaz !", "Kapat");

            }
            else if ((combankaadi.SelectedItem?.ToString() ?? "").Trim() == "")
            {
                await DisplayAlert("Hata", "Banka Adı  Boş Olamaz !", "Kapat");

            }
            else if (txtcekno.Text.Trim() == "")
            {
                await DisplayAlert("Hata", "ÇekNo  Boş Olamaz !", "Kapat");

            }
            else if (txthesapno.Text.Trim() == "")
            {
                await DisplayAlert("Hata", "HesapNo  Boş Olamaz !", "Kapat");

            }
            else
            {
                return true;
            }

            return false;
        }

        private async void tuskaydet_Clicked(object sender, EventArgs e)
        {
            if (await Kontrol())
            {
                tah.CekBilgisi.bankaadi = combankaadi.SelectedItem.ToString();
                tah.CekBilgisi.cekno = txtcekno.Text.Trim();
                tah.CekBilgisi.hesapno = txthesapno.Text.Trim();
                tah.CekBilgisi.kesideyeri = txtkeside.Text.Trim();
                tah.CekBilgisi.subeadi = txtsubeadi.Text.Trim();
                tah.CekBilgisi.subeno = txtsubeno.Text.Trim();
                tah.CekBilgisi.vade = dateTimePicker1.Date;
                tah.CekBilgisi.tamam = true;
                await Navigation.PopAsync();
            }
            else
            {
                // Validation failed, so the page stays open and the cheque is marked not complete.
                tah.CekBilgisi.tamam = false;
            }
        }
    }
}
