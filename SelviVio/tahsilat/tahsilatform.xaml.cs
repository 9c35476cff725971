/*
 * A Xamarin.Forms page for entering a collection payment against a customer account. The user
 * types a customer code or picks one from carilistesi. The customer is then looked up over HTTP
 * through postdata, or, in demo mode, read from an embedded JSON record, and a register list is
 * loaded into comkasa. The tahsilatgir held in tah collects the customer, amount, register, kind
 * and date, and the cheque and credit-card pages receive it. Saving validates tah, asks for
 * confirmation, posts it to the server and closes the page on success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SelviVio.istekmodel;
using SelviVio.listeler;
using SelviVio.model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.tahsilat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class tahsilatform : ContentPage
    {
        /// <summary>
        /// Payment being built; handed to cekgirform and kredigirisform, and Kontrol later reads
        /// CekBilgisi and KrediBilgisi from it.
        /// </summary>
        private tahsilatgir tah;
        private cari cari;
        /// <summary>
        /// Kept in the same order as comkasa's items, so the picker's selected index is also the
        /// index into this list at save time.
        /// </summary>
        private List<kasa> kasalar;
        readonly postdata p = new postdata();
        public tahsilatform()
        {
            InitializeComponent();
            dateTimePicker1.Date = DateTime.Today;
            tah = new tahsilatgir();
            IlkYaz();
        }

        /// <summary>
        /// Used instead of CariOkutBul when genelayar.demo is set: deserializes a fixed JSON
        /// customer and builds a single register "ANA" with kasano 1. Unlike CariOkutBul it does
        /// not assign tah.cari.
        /// </summary>
        void DemoCariOkutBul()
        {
            String mes = " {  \t\"CARINO\": 4116,  \t\"KOD\": \"4116\",  \t\"ADI\": \"DEMO MUSTERI A.Ş.\",  \t\"B_TLBAKIYE\": -4300.89,  \t\"DURUM\": \"A\",  \t\"B_DOVIZBAKIYE\": -4596.67,  \t\"KUR\": \"USD\",  \t\"OZELKOD\": \"PERAKENDE\",  \t\"IL\": \"İSTANBUL\",  \t\"ULKE_ADI\": \"TURKEY\",  \t\"TLBAKIYE\": -4706.5,  \t\"TLD\": \"A\",  \t\"USDBAKIYE\": 109.82999999999998,  \t\"USDD\": \"B\",  \t\"EURBAKIYE\": 0.0,  \t\"EURD\": \" \",  \t\"KOD1\": \"\",  \t\"KOD2\": \"\",  \t\"KOD3\": \"\",  \t\"KOD4\": \"\",  \t\"KOD5\": \"\",  \t\"TEL1\": \"0-000-000 00 00\",  \t\"TEL2\": \"\",  \t\"ILCE\": \"BAŞAKŞEHİR\",  \t\"GSM\": \"\",  \t\"EMAIL\": \"\",  \t\"YETKILI\": \"\",  \t\"RISKLIMITI\": 65.0,  \t\"KREDILIMITI\": 55.0,  \t\"INDIRIMORAN\": 50.0,  \t\"SATICIADI\": \"DEMO SATICI\",  \t\"VADE\": 0,  \t\"FIYATNO\": 1  } ";

            cari = JsonConvert.DeserializeObject<cari>(mes);
            txtcariadi.Text = cari.ADI;
            txtcarikod.Text = cari.KOD;
            comkasa.Items.Clear();
            comkasa.Items.Add("ANA");
            comkasa.SelectedIndex = 0;
            kasalar = new List<kasa>();
            kasa k = new kasa();
            k.kasakodu = "ANA";
            k.kasano = 1;
            kasalar.Add(k);
        }

        void IlkYaz()
        {
            comcinsi.SelectedIndex = 0;
            // Zero is formatted with the current culture's number format, for example "0.00" or
            // "0,00"; the save handler parses this text back under the same culture.
            txttltutar.Text = String.Format("{0:N}", 0);
            // The document number is shown as series-sequence and cannot be edited.
            txtevrakseri.Text = genelayar.tahsilatseri + "-" + genelayar.tahsilatsira;
            txtevrakseri.IsEnabled = false;
            txtcarikod.Focus();
        }

        /// <summary>
        /// Posts {'al':1} to kasa.ashx and rebuilds both kasalar and the picker in the same order,
        /// selecting the first entry when any exist. When p.hata is set, the old list and picker
        /// are kept and no alert is shown.
        /// </summary>
        private async Task KasaGetir()
        {
            IsBusy = true;
            String gidenpaket = "{'al':1}";
            String gelenpaket = await p.Yap("kasa.ashx", gidenpaket);
            if (p.hata == false)
            {
                kasalar = JsonConvert.DeserializeObject<List<kasa>>(gelenpaket);
                comkasa.Items.Clear();
                for (int i = 0; i < kasalar.Count; i++)
                {
                    comkasa.Items.Add(kasalar[i].kasakodu);
                }
                if (comkasa.Items.Count > 0)
                    comkasa.SelectedIndex = 0;
            }
            IsBusy = false;

        }

        private async Task CariOkutBul()
        {
            IsBusy = true;

            // The code is trimmed before it is sent; the second caribul argument is passed as
            // false.
            String gidenpaket = new SelviVio.istekmodel.caribul(txtcarikod.Text.Trim(), false).toJson();
            String gelenpaket = await p.Yap("caribul.ashx", gidenpaket);
            if (p.hata == false)
            {
                cari = JsonConvert.DeserializeObject<cari>(gelenpaket);
                // A reply whose CARINO is null counts as not found.
                if (cari.CARINO != null)
                {
                    txtcariadi.Text = cari.ADI;
                    txtcarikod.Text = cari.KOD;
                    // A found customer is stored in tah as well, and that copy is what Kontrol
                    // checks.
                    tah.cari = cari;
                    await KasaGetir();
                   
                }
                else
                {
                    // Clearing tah.cari here makes a later save stop in Kontrol with the "select a
                    // customer" alert.
                    cari = null;
                    tah.cari = null;
                    txtcariadi.Text = "";
                    await DisplayAlert("Hata", "Aranan Cari Bulunamadı !\nAranan: " + txtcarikod.Text, "Tamam");
                }
            }
            else
            {
                await DisplayAlert("Hata", p.hatamesaj, "Tamam");

            }



            IsBusy = false;
        }

        /// <summary>
        /// Pressing Enter in the code field runs the lookup.
        /// </summary>
        async void txtcarikod_Completed(object sender, EventArgs e)
        {
           
            if (genelayar.demo == false)
                 await CariOkutBul();
            else
            {
                DemoCariOkutBul();
            }
        }

        async void GeriCariArama(object sender, EventArgs e)
        {
            // carilistesi raises cariGeri with the chosen code as the sender object; a null or
            // blank code is ignored.
            if (sender != null)
            {
                String kod = sender.ToString();
                if (kod.Trim() != "")
                {
                    txtcarikod.Text = kod;

                    if (genelayar.demo == false)
                    {
                        await CariOkutBul();
                        await KasaGetir();
                    }
                    else
                    {
                        DemoCariOkutBul();
                    }
                }
            }


        }

        async void tuscariara_Clicked(object sender, EventArgs e)
        {
            // The handler is subscribed before the list page is pushed, so a selection there comes
            // back through GeriCariArama.
            carilistesi clist = new carilistesi(true);
            clist.cariGeri += GeriCariArama;
            await Navigation.PushAsync(clist);
        }

        /// <summary>
        /// Choosing "Çek" or "Kredi Kartı" opens the matching detail page on the shared tah without
        /// awaiting it; other kinds open nothing, and demo mode opens nothing.
        /// </summary>
        void comcinsi_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (genelayar.demo)
                return;

            if (comcinsi.SelectedItem.ToString() == "Çek")
            {
                //Çek Girişe git
                Navigation.PushAsync(new cekgirform(tah));

            }

            if (comcinsi.SelectedItem.ToString() == "Kredi Kartı")
            {
                //Kredi Kartına Git
                Navigation.PushAsync(new kredigirisform(tah));
            }


        }


        /// <summary>
        /// Checks run in order and stop at the first failure, after showing its alert: positive
        /// amount, customer with CARINO above zero, then complete cheque or card details when the
        /// kind needs them.
        /// </summary>
        async Task<Boolean> Kontrol()
        {
            if (tah.tltutar <= 0)
            {
                await DisplayAlert("Hata", "Lütfen Geçerli Bir Sayı Giriniz !", "Kapat");
                return false;
            }

            if (tah.cari == null || tah.cari.CARINO <= 0)
            {
                await DisplayAlert("Hata", "Lütfen Bir Cari Seçiniz !", "Kapat");
                return false;
            }

            // tah.cins is the trimmed picker text, so these comparisons need the exact item
            // strings.
            if (tah.cins == "Çek")
            {
                if (tah.CekBilgisi.tamam == false)
                {
                    await DisplayAlert("Hata", "Lütfen Çek Bilgilerini Giriniz !", "Kapat");
                    return false;

                }
            }


            if (tah.cins == "Kredi Kartı")
            {
                if (tah.KrediBilgisi.tamam == false)
                {
                    await DisplayAlert("Hata", "Lütfen Kredi Kartı Bilgilerini Giriniz !", "Kapat");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Wraps tah in a tahsilathareket and posts it. Only a reply of exactly "1" counts as
        /// success; it then calls ayar.EvrakArtir("Tahsilat") and returns true. Any other reply is
        /// shown as the error text.
        /// </summary>
        async Task<Boolean> KaydetGonder()
        {
            IsBusy = true;
            Boolean sonuc = false;
            tahsilathareket th = new tahsilathareket();
            th.tahsilat = tah;
            String gelenpaket = await p.Yap("tahsilatkaydet.ashx", th.toJson());
            if (p.hata == false)
            {
                if (gelenpaket == "1")
                {
                    ayar a = new ayar();
                    a.EvrakArtir("Tahsilat");
                    await DisplayAlert("Bilgi", "Kayıt Yapıldı !", "Tamam");
                    sonuc = true;
                }
                else
                {
                    await DisplayAlert("Hata", "Hata Oluştu !\nHata:" + gelenpaket, "Tamam");
                }
            }
            else
            {
                await DisplayAlert("Hata", "Hata Oluştu !\nHata:" + p.hatamesaj, "Tamam");
            }

            IsBusy = false;
            return sonuc;
        }

        async void tuskaydet_Clicked(object sender, EventArgs e)
        {
            // The license check runs first, then the demo check; either one stops the save before
            // any form data is read.
            if (genelayar.kullanici.kayitlimi == 0)
            {
                await DisplayAlert("Bilgi", "Kayıt için lisans alınız!", "Tamam");
                return;
            }
            if (genelayar.demo)
            {
                await DisplayAlert("Bilgi", "Demo' da Kayıt Yoktur !", "Tamam");
                return;
            }

            double tutar;
            // A failed parse leaves tutar at 0. For example, "abc" gives 0, and Kontrol then
            // rejects it with the invalid-number alert.
            Double.TryParse(txttltutar.Text, out tutar);
            tah.tltutar = tutar;
            // The register is null when no list was loaded or the selected index falls outside
            // kasalar.
            tah.kasa = kasalar != null && comkasa.SelectedIndex >= 0 && comkasa.SelectedIndex < kasalar.Count ? kasalar[comkasa.SelectedIndex] : null;
            tah.cins = comcinsi.SelectedItem.ToString().Trim();
            tah.tarih = dateTimePicker1.Date;
            if (await Kontrol() == false)
                return;

            // The page is popped only when the user confirms and the server reports success.
            if (await DisplayAlert("Soru", "Kayıt Yapmak İstiyor musunuz ?", "Evet", "Hayır"))
            {
                if (await KaydetGonder())
                {
                    //iSLEM SONUÇLANDI
                    await Navigation.PopAsync();
                }
            }
        }
    }
}
