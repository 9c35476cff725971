/*
 * Shows a document's header, lets the user pick a seller and add a note, then posts the document
 * to a server. Each time the page appears, IlkYaz picks the series and sequence from global
 * settings and SaticiGetir fills the seller picker. The save button runs BaslikDuzenle, which
 * copies the chosen values into the shared fat object, and then KaydetGonder, which serializes and
 * sends it. Only after the server accepts it is the local copy removed and the document counter
 * advanced.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelviVio.hareket;
using SelviVio.istekmodel;
using SelviVio.bilgi;
 
namespace SelviVio.fatura
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class faturkaydet : ContentPage
    {
        /// <summary>
        /// The document passed in; BaslikDuzenle changes it in place, and KaydetGonder serializes
        /// it.
        /// </summary>
        private hareket.fatura fat;
        /// <summary>
        /// Set in IlkYaz and copied into the header by BaslikDuzenle, so IlkYaz must have run
        /// before a save.
        /// </summary>
        private string evrakseri = string.Empty;
        private int evraksira;        
        readonly postdata p = new postdata();
        public faturkaydet(hareket.fatura _fat)
        {            
            InitializeComponent();            
            fat = _fat;
            // Runs on every appearance, so the seller list is reloaded and the series recomputed
            // each time the user returns to this page.
            Appearing += (sender, e) => { base.OnAppearing();IlkYaz(); };
        }
        async Task SaticiGetir()
        {
            if (genelayar.demo)
            {
                comsaticilar.Items.Add("DEMO SATICI");
                comsaticilar.SelectedIndex = 0;
            }
            else
            {
                IsBusy = true;
                // The reply is a semicolon-separated list of seller names.
                string result = await  p.Yap("saticilar.ashx", "{'al':1}");
                IsBusy = false;
                if (!p.hata)
                {
                    // A reply of five characters or fewer counts as no list, and the picker keeps
                    // its current items.
                    if (result.Length > 5)
                    {
                        string[] list = result.Split(';');
                        comsaticilar.Items.Clear();
                        foreach (string s in list)
                        {
                            comsaticilar.Items.Add(s);
                        }
                        if (comsaticilar.Items.Count > 0)
                        {
                            comsaticilar.SelectedIndex = 0;
                            // IndexOf returns -1 when the document's seller is missing, and
                            // Math.Max then falls back to the first entry.
                            comsaticilar.SelectedIndex = Math.Max(0, comsaticilar.Items.IndexOf(fat.Baslik.cari.SATICIADI));
                        }
                    }
                }

            }
        }
        async void IlkYaz()
        {
            txtevrakturu.Text = fat.Baslik.turadi;
            tarih.Text = fat.Baslik.tarih.ToString("dd.MM.yyyy");
            txtdepo.Text = fat.Baslik.depo;
            if (fat.Baslik.turadi == "Depo Transfer Fişi"){txtdepo.Text = fat.Baslik.depo;}            
            // Order purchases use the order counters, sales use the outgoing counters, and
            // everything else uses the incoming counters.
            if (fat.Baslik.turadi == "Siparis Alis") { txtevrakserisira.Text = genelayar.siparisseri + "-" + genelayar.siparissira.ToString(); evrakseri = genelayar.siparisseri; evraksira = genelayar.siparissira;}
            else if (fat.satismi) { txtevrakserisira.Text = genelayar.cikisevrakseri + "-" + genelayar.cikisevraksira.ToString(); evrakseri = genelayar.cikisevrakseri; evraksira = genelayar.cikisevraksira; }            
            else { txtevrakserisira.Text = genelayar.girisevrakseri + "-" + genelayar.girisevraksira.ToString(); evrakseri = genelayar.girisevrakseri; evraksira = genelayar.girisevraksira;}
            await SaticiGetir();
        }
        void BaslikDuzenle()
        {
            fat.Baslik.evrakseri  = evrakseri;
            fat.Baslik.evraksira = evraksira;            
            fat.Baslik.belgeno  = txtbelgeno.Text.Trim();
            // When nothing is selected, an empty seller name is stored instead of null.
            fat.Baslik.saticiadi = comsaticilar.SelectedItem?.ToString() ?? string.Empty;            
            fat.faturaaciklama  = txtaciklama.Text;
        }

        async void tusileri_Clicked(object sender, EventArgs e)
        {
            // Users with kayitlimi equal to 0 cannot save.
            if (genelayar.kullanici.kayitlimi == 0) { await DisplayAlert("Bilgi", "Kayıt için lisans alınız!", "Tamam");
            }
            else
            {
                // The header is filled before the confirmation, so fat keeps these values even if
                // the user answers "Hayır".
                BaslikDuzenle();
                if (await DisplayAlert("Soru", "Kayıt Yapmak İstiyor musunuz ?", "Evet", "Hayır"))
                {
                    if (await KaydetGonder()) await Navigation.PopToRootAsync();
                }
            }
            
        }
        async Task<bool> KaydetGonder()
        {
            if (genelayar.demo)
            {
                await DisplayAlert("Bilgi", "Demo' da Kayıt Yoktur", "Tamam");
                return false;
            }
            else
            {
                bool kaydedildi = false;
                faturaharaket _faturaharaket = new faturaharaket();
                _faturaharaket.fatura = fat;
                string istek = _faturaharaket.toJson();
                // A local copy is written before sending; it is deleted only on success, so it
                // survives a failed send.
                DependencyService.Get<IBilgi>().KaydetFatura(fat.toJson());
                string result = await p.Yap("faturakaydet.ashx", istek);
                if (!p.hata)
                {
                    // Only the exact reply "1" means success; any other text is shown to the user
                    // as the error.
                    if (result == "1")
                    {
                        DependencyService.Get<IBilgi>().FaturaSil();  
                        // The counter for this document type is advanced only after a confirmed
                        // save.
                        new ayar().EvrakArtir(fat.Baslik.turadi);
                        await DisplayAlert("Bilgi", "Kayıt Yapıldı", "Kapat");
                        kaydedildi = true;
                    }
                    else
                    {
                        await DisplayAlert("Hata", "Hata Oluştu !\nHata:" + result, "Kapat");
                    }
                }
                else
                {
                    await DisplayAlert("Hata", "Hata Oluştu !", "Kapat");
                }
                // Returns false on any failure, so the caller does not navigate away.
                return kaydedildi;
            }
        }
    }
}
