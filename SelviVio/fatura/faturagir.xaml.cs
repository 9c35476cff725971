/*
 * Runs an invoice-entry screen. The user picks a customer account, and the screen loads exchange
 * rates and transaction types into its fields. A button then checks the user's rights for the
 * chosen type, copies the field values into the static model.gecis, and opens a girisfatura page.
 * When the page appears it fills the depot list and offers to resume an unsaved invoice kept by
 * the IBilgi dependency service. The three server calls share one postdata instance, whose hata
 * flag is checked after each call. They run in order: account, then rates, then types.
 */
using SelviVio.bilgi;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.fatura
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class faturagir : ContentPage
    {
        /// <summary>
        /// Stays null until an account lookup succeeds. tusileri_Clicked does nothing while it is
        /// null.
        /// </summary>
        SelviVio.model.cari cari;
        SelviVio.model.kur kurlar = new model.kur();
        /// <summary>
        /// Shared by every server request on this page. Each call's success is read from p.hata
        /// right after awaiting Yap.
        /// </summary>
        readonly postdata p = new postdata();
        public faturagir()
        {
            InitializeComponent();
            this.Appearing += onAppearing;
        }
        void onAppearing(object sender, EventArgs e)
        {
  
            txtcarikod.Focus();
            // The depot picker is cleared and rebuilt just below, so this early selection does not
            // survive.
            comislemdovizi.SelectedIndex = 0;
            comistelemturu.SelectedIndex = 0;
            comdepolar.SelectedIndex = 0;
            ptarih.Date = DateTime.Today;
            comdepolar.Items.Clear();
            foreach (var d in genelayar.kullanici.depolar)
            {
                comdepolar.Items.Add(d.depokod);
            }

            // IndexOf returns -1 when the user's default depot is not in the list, which leaves
            // the picker with no selection.
            comdepolar.SelectedIndex = comdepolar.Items.IndexOf(genelayar.kullanici.depokod);
            // Not awaited, so the resume prompt runs on its own while the handler returns.
            KayitliFaturaVarmi();
        }
        private async Task CalisanGoster(bool goster)
        {
            // Marshalled to the main thread so the busy indicator can be toggled from any
            // continuation.
            Device.BeginInvokeOnMainThread(() => {
                gosterstack.IsVisible = goster;
                gosteractive.IsRunning = goster;
            });
        }
        async void txtcarikod_Completed(object sender, EventArgs e)
        {
            // In demo mode no server is contacted and a fixed sample account is loaded instead.
            if (genelayar.demo)
            {
                DemoCariOkutBul();
                return;
            }
            
            // A null or blank code sends no request. The busy indicator wraps the three lookups,
            // which are awaited one after another.
            if (txtcarikod.Text != null && txtcarikod.Text.Trim() != "")
            {
                await CalisanGoster(true);
                await CariOkutBul();
                await KurGetir();
                await TurGetir();
                await CalisanGoster(false);

            }
            
        }
        private void DemoCariOkutBul()
        {
            // Uses whatever a newly constructed model.kur holds as the rates.
            kurlar = new model.kur();
            txtdolar.Text = kurlar.USD.ToString();
            txteur.Text = kurlar.EUR.ToString();

            string j = @" {
  ""CARINO"": 4116,
  ""KOD"": ""4116"",
  ""ADI"": ""ÖRNEK TİCARET SAN. VE TİC.LTD.ŞTİ."",
  ""B_TLBAKIYE"": -4300.89,
  ""DURUM"": ""A"",
  ""B_DOVIZBAKIYE"": -4596.67,
  ""KUR"": ""USD"",
  ""OZELKOD"": ""PERAKENDE"",
  ""IL"": ""İSTANBUL"",
  ""ULKE_ADI"": ""TURKEY"",
  ""TLBAKIYE"": -4706.5,
  ""TLD"": ""A"",
  ""USDBAKIYE"": 109.82999999999998,
  ""USDD"": ""B"",
  ""EURBAKIYE"": 0.0,
  ""EURD"": "" "",
  ""KOD1"": """",
  ""KOD2"": """",
  ""KOD3"": """",
  ""KOD4"": """",
  ""KOD5"": """",
  ""TEL1"": ""0-000-000 00 00"",
  ""TEL2"": """",
  ""ILCE"": ""BAŞAKŞEHİR"",
  ""GSM"": """",
  ""EMAIL"": """",
  ""YETKILI"": """",
  ""RISKLIMITI"": 65.0,
  ""KREDILIMITI"": 55.0,
  ""INDIRIMORAN"": 50.0,
  ""SATICIADI"": ""SATICI"",
  ""VADE"": 0,
  ""FIYATNO"": 1
} ";
            cari = JsonConvert.DeserializeObject<model.cari>(j);
            txtcariadi.Text = cari.ADI;
            txtcarikod.Text = cari.KOD;
            // Maps the account currency to a picker position: TL to 0, USD to 1, EUR to 2. Any
            // other value keeps the current selection.
            if (cari.KUR == "TL")
            {
                comislemdovizi.SelectedIndex = 0;
            }
            if (cari.KUR == "USD")
            {
                comislemdovizi.SelectedIndex = 1;
            }
            if (cari.KUR == "EUR")
            {
                comislemdovizi.SelectedIndex = 2;

            }
        }
        async Task CariOkutBul()
        {
            IsBusy = true;
            // Sends the trimmed code; the second argument is passed as false.
            var carib = new istekmodel.caribul(txtcarikod.Text.Trim(), false);
            var sonuc = await p.Yap("caribul.ashx", carib.toJson());
            if (!p.hata)
            {
                cari = JsonConvert.DeserializeObject<model.cari>(sonuc);
                // A response whose CARINO is null is treated as "account not found". The field is
                // cleared so the invoice button stays inactive.
                if (cari.CARINO != null)
                {
                    txtcariadi.Text = cari.ADI;
                    txtcarikod.Text = cari.KOD;
                    if (cari.KUR == "TL")
                    {
                        comislemdovizi.SelectedIndex = 0;
                    }
                    if (cari.KUR == "USD")
                    {
                        comislemdovizi.SelectedIndex = 1;
                    }
                    if (cari.KUR == "EUR")
                    {
                        comislemdovizi.SelectedIndex = 2;

                    }
                }
                else
                {
                    cari = null;
                    txtcariadi.Text = "";
                    await DisplayAlert("Hata", "Aranan Cari Bulunamadı !\nAranan: " + txtcarikod.Text, "Tamam");
                }

            }
            else
            {
                // On a transport or server failure, cari keeps its previous value and only the
                // error text is shown.
                await DisplayAlert("Hata", p.hatamesaj, "Tamam");
            }

            IsBusy = false;
        }
        async Task KurGetir()
        {
            IsBusy = true;
            // Rates are requested for the date currently set in the date picker, so changing the
            // date afterwards does not refresh them.
            var istek = new istekmodel.kur(ptarih.Date);
            var sonuc = await p.Yap("kur.ashx", istek.toJson());
            if (!p.hata)
            {
                kurlar = JsonConvert.DeserializeObject<model.kur>(sonuc);
                txtdolar.Text = kurlar.USD.ToString();
                txteur.Text = kurlar.EUR.ToString();
            }
            IsBusy = false;
        }
        async Task TurGetir()
        {

            IsBusy = true;

            var sonuc = await p.Yap("turler.ashx", "{'al':1}");
            if (!p.hata)
            {
                var turler = sonuc;
                // The response is used only when it is longer than 5 characters; otherwise the
                // existing type list stays. It is split on ';'. For example, "Satış Faturası;Alış
                // Faturası" yields two items, and the first one is selected.
                if (turler.Length > 5)
                {
                    var d = turler.Split(';');
                    comistelemturu.Items.Clear();
                    foreach (var t in d)
                    {
                        comistelemturu.Items.Add(t);
                    }
                    if (comistelemturu.Items.Count > 0)
                    {
                        comistelemturu.SelectedIndex = 0;
                    }

                }

            }

            IsBusy = false;
        }
        /// <summary>
        /// Raised by girisfatura after a successful save; it returns the navigation stack to its
        /// root page.
        /// </summary>
        async void Kaydedildi(object sender, EventArgs e)
        {
           await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Callback from the account list page. The chosen code arrives as the sender object, and
        /// its ToString value is used.
        /// </summary>
        private void GeriCariArama(object sender, EventArgs e)
        {
            if (sender != null)
            {
                string carikod = sender.ToString();
                if (carikod.Trim() != "")
                {
                    txtcarikod.Text = carikod;
                    // Reuses the Enter handler so a picked account follows the same lookup path as
                    // a typed one.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        txtcarikod_Completed(null, null);
                    });
                    

                }
            }
        }
        void YetkiYokGoster()
        {
           
            DisplayAlert("Uyarı", "Bu bölüme girme yetkiniz yok", "Tamam");
            
        }

        async void tusileri_Clicked(object sender, EventArgs e)
        {
            if (cari != null)
            {
      
                // Rights are checked against the selected transaction type's text. SelectedItem
                // must be non-null here.
                var yetkivarmi = await HakVarmi(comistelemturu.SelectedItem.ToString());
                if (yetkivarmi)
                {
                    try
                    {
                        // The rate boxes are parsed with Double.Parse. Text that cannot be parsed
                        // aborts the navigation with a message.
                        GecisHazirla(); // giriş için verileri hazırlıyorum
                    }
                    catch (FormatException)
                    {
                        await DisplayAlert("Hata", "Lütfen Geçerli Bir Sayı Giriniz !", "Tamam");
                        return;
                    }
                    // A null argument opens an empty invoice, unlike the resume path, which passes
                    // the saved one.
                    girisfatura gir = new girisfatura(null);
                    NavigationPage.SetBackButtonTitle(this, "");
                    gir.onBasarili += Kaydedildi;
                    await Navigation.PushAsync(gir);
                }
            }

        }
        void GecisHazirla()
        {
            // All values go into static model.gecis fields, which the next page reads.
            model.gecis.usd = Double.Parse(txtdolar.Text);
            model.gecis.eur = Double.Parse(txteur.Text);
            model.gecis.cari = cari;
            model.gecis.islemdoviz = comislemdovizi.SelectedItem.ToString();
            model.gecis.islemturu =  comistelemturu.SelectedItem.ToString();
            model.gecis.tarih = ptarih.Date;
            model.gecis.depokod = comdepolar.SelectedItem.ToString();
            model.gecis.fis = fis.IsToggled == true ? 1 : 0;
            // kurtl is set to 1 for "TL", to the USD rate for "$" and to the EUR rate for "€". Any
            // other currency text leaves kurtl at its previous value.
            if (model.gecis.islemdoviz == "TL")
            {
                model.gecis.kurtl = 1;
            }
            if (model.gecis.islemdoviz == "$")
            {
                model.gecis.kurtl = model.gecis.usd;
            }
            if (model.gecis.islemdoviz == "€")
            {
                model.gecis.kurtl = model.gecis.eur;
            }
        }
        async void bascarikod_Clicked(object sender, EventArgs e)
        {
            // Opens the account list; its cariGeri event returns the chosen code to GeriCariArama.
            var caribul = new SelviVio.listeler.carilistesi(true);
            caribul.cariGeri += GeriCariArama;
            await Navigation.PushAsync(caribul);
        }

        async Task<bool> HakVarmi(string bolum) // irsaliye fatura vs yapılıyor kontrol var ise hakkı olup olmadığı
        {
            // Demo mode, a blank section name and any section without a group mapping all count as
            // permitted.
            if (genelayar.demo)
            {
                return true;
            }
            string grup = "";
            if (bolum.Trim() == "") { return true; }
            if (bolum == "Satış İrsaliyesi") { grup = "İRSALİYESATIŞ"; }
            if (bolum == "Alış İrsaliyesi") { grup = "İRSALİYEALIŞ"; }
            if (bolum == "Satış Faturası") { grup = "FATURASATIŞ"; }
            if (bolum == "Alış Faturası") { grup = "FATURAALIŞ"; }
            // Return invoices map to the opposite direction's group. "Satış İade Faturası" needs
            // FATURAALIŞ rights, and "Alış İade Faturası" needs FATURASATIŞ rights.
            if (bolum == "Satış İade Faturası") { grup = "FATURAALIŞ"; }

            if (bolum == "Alış İade Faturası") { grup = "FATURASATIŞ"; }
            if (bolum == "Siparis Alis") { grup = "ALINANSİPARİŞ"; }


            if (grup.Trim() == "") { return true; }
            // Asks with the stored user name, password and group. Only a result of exactly "1"
            // grants access.
            var yetki = new yetkisor(SelviVio.genelayar.kullaniciadi, SelviVio.genelayar.kullanicisifre, grup);
            await yetki.Yap();
            if (yetki.sonuc == "1")
            {
                yetki = null;
                return true;
            }
            else
            {
                // The refusal alert is posted to the main thread; the method returns false without
                // waiting for it.
                Device.BeginInvokeOnMainThread(YetkiYokGoster); // uyarı ver izin yok

            }
            yetki = null;
            return false;

        }
        async Task KayitliFaturaVarmi()
        {
            // Checks for an invoice that was saved locally but not yet recorded.
            var kayitli = DependencyService.Get<IBilgi>().FaturaVarmi();
            if (kayitli )
            {
                var cev = await DisplayAlert("Soru", "Kayıt Yapılmamış Fatura Bulundu\n Devam Etmek İster misiniz ?", "Evet","Hayır");
                if (cev==true)
                {
                    var jf = DependencyService.Get<IBilgi>().YukleFatura();
                    var fis = JsonConvert.DeserializeObject<hareket.fatura>(jf);
                    txtcariadi.Text = fis.Baslik.cari.ADI;
                    txtcarikod.Text = fis.Baslik.cari.KOD;
                    // The saved account code is looked up again, and rates and types are fetched.
                    // After that, cari and the rates are overwritten with the saved values.
                    await CariOkutBul();
                    await KurGetir();
                    await TurGetir();
                    cari = fis.Baslik.cari;
                    // kurlar takes the saved rates. The text boxes keep the values KurGetir
                    // showed, and GecisHazirla reads those boxes.
                    kurlar.EUR = fis.EURKUR;
                    kurlar.USD = fis.USDKUR;
                    // Each picker is matched by its saved text. A value no longer in the list
                    // gives index -1 and clears that selection.
                    comistelemturu.SelectedIndex = comistelemturu.Items.IndexOf(fis.Baslik.turadi);
                    comislemdovizi.SelectedIndex = comislemdovizi.Items.IndexOf(fis.Baslik.kuradi);
                    comdepolar.SelectedIndex = comdepolar.Items.IndexOf(fis.Baslik.depo);
                    // The switch is reset first so that only a saved fis value of 1 turns it on.
                    this.fis.IsToggled = false;
                    if(fis.fis == 1)
                    {
                        this.fis.IsToggled = true;
                    }
                    GecisHazirla();
                    // Passing the loaded invoice lets girisfatura resume it instead of starting
                    // empty.
                    var gir = new girisfatura(fis);
                    NavigationPage.SetBackButtonTitle(this, "");
                    gir.onBasarili += Kaydedildi;
                    await Navigation.PushAsync(gir);
                    return;

                }
                else
                {
                    // Declining discards the saved invoice, so the prompt does not appear again.
                    DependencyService.Get<IBilgi>().FaturaSil();
                }
            }
        }
       
    }
}
