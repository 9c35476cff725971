/*
 * Loads a bank list from the server each time the page appears and fills the bank picker with it,
 * showing the chosen bank's deduction and term. Picking a bank updates those two fields from the
 * same list. Saving copies the chosen bank's details into the credit info of the tahsilatgir
 * passed in at construction, sets its done flag and returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelviVio.model;
using Newtonsoft.Json;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;

namespace SelviVio.tahsilat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class kredigirisform : ContentPage
    {
        tahsilatgir tah;
        public kredigirisform( tahsilatgir _tah)
        {
            InitializeComponent();
            tah = _tah;
        }

        postdata p = new postdata();

        /// <summary>
        /// Runs on every appearance, so the list is fetched again and the selection resets to the
        /// first bank.
        /// </summary>
        protected override async void OnAppearing()
        {
            await BankalariGetir();
        }
        private async Task BankalariGetir()
        {
            IsBusy = true;
            string eksonuc = await p.Yap("bankalar.ashx",  "{'al':1}" );
            // Cleared before the error check, so a failed fetch leaves the picker empty.
            combankaadi.Items.Clear();
            if (p.hata == false)
            {
                banks = JsonConvert.DeserializeObject<List<banka>>(eksonuc);
                foreach (banka b in banks)
                {
                    combankaadi.Items.Add(b.BANKAADI);
                }
                if (combankaadi.Items.Count > 0)
                {
                    combankaadi.SelectedIndex = 0;
                    txtkesinti.Text = banks[0].KESINTI.ToString();
                    txtvadegun.Text = banks[0].VADE.ToString();
                }
            }
            IsBusy = false;
        }

        List<banka> banks;

        private void combankaadi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing or refilling the picker can fire this with an index outside banks, or
            // before banks is set; the empty catch ignores that.
            try
            {
                txtvadegun.Text = banks[combankaadi.SelectedIndex].VADE.ToString();
                txtkesinti.Text = banks[combankaadi.SelectedIndex].KESINTI.ToString();
            }
            catch { }
        }

        private async void tuskaydet_Clicked(object sender, EventArgs e)
        {
            // Without a loaded list and a valid selection, saving does nothing and the page stays
            // open.
            if (banks == null || combankaadi.SelectedIndex < 0 || combankaadi.SelectedIndex >= banks.Count)
            {
                return;
            }
            banka secilibanka = banks[combankaadi.SelectedIndex];
            tah.KrediBilgisi.bankaadi = secilibanka.BANKAADI;
            tah.KrediBilgisi.bankakodu = secilibanka.BANKAKOD;
            tah.KrediBilgisi.bankano = secilibanka.BANKANO;
            tah.KrediBilgisi.hesapno = secilibanka.HESAPNO;
            tah.KrediBilgisi.kredikesintisi =secilibanka.KESINTI;
            tah.KrediBilgisi.kredivade = secilibanka.VADE;
            tah.KrediBilgisi.sube = secilibanka.SUBE;
            tah.KrediBilgisi.subeno = secilibanka.SUBENO;
            // Marks the credit details as filled in for the calling page.
            tah.KrediBilgisi.tamam = true;
            await Navigation.PopAsync();

        }
    }
}
