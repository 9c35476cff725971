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

        protected override async void OnAppearing()
        {
            await BankalariGetir();
        }
        private async Task BankalariGetir()
        {
            IsBusy = true;
            string eksonuc = await p.Yap("bankalar.ashx",  "{'al':1}" );
            combankaadi.Items.Clear();
            if (p.hata == false)
            {
                banks = JsonConvert.DeserializeObject<List<banka>>(eksonuc);
                foreach (banka iri in banks)
                {
                    combankaadi.Items.Add(iri.BANKAADI);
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
            try
            {
                txtvadegun.Text = banks[combankaadi.SelectedIndex].VADE.ToString();
                txtkesinti.Text = banks[combankaadi.SelectedIndex].KESINTI.ToString();
            }
            catch { }
        }

        private async void tuskaydet_Clicked(object sender, EventArgs e)
        {
            if (banks == null || combankaadi.SelectedIndex < 0 || combankaadi.SelectedIndex >= banks.Count)
            {
                return;
            }
            banka seciliban = banks[combankaadi.SelectedIndex];
            tah.KrediBilgisi.bankaadi = seciliban.BANKAADI;
            tah.KrediBilgisi.bankakodu = seciliban.BANKAKOD;
            tah.KrediBilgisi.bankano = seciliban.BANKANO;
            tah.KrediBilgisi.hesapno = seciliban.HESAPNO;
            tah.KrediBilgisi.kredikesintisi =seciliban.KESINTI;
            tah.KrediBilgisi.kredivade = seciliban.VADE;
            tah.KrediBilgisi.sube = seciliban.SUBE;
            tah.KrediBilgisi.subeno = seciliban.SUBENO;
            tah.KrediBilgisi.tamam = true;
            await Navigation.PopAsync();

        }
    }
}
