/*
 * Collects the fields of a new "cari" record, fills its picker lists from server handlers and
 * posts the record as JSON. Each time the page appears, it loads the picker lists one after
 * another and then preselects a seller for the current user. All requests go through one shared
 * postdata instance, and its hata flag is read right after each awaited call. The save button
 * first asks for confirmation and then sends the record; the page closes only when the server
 * replies "1".
 */
using SelviVio.istekmodel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.kartlar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class carikartform : ContentPage
    {
        /// <summary>
        /// Shared by every request. Each method checks p.hata right after its own await, so the
        /// calls must not overlap.
        /// </summary>
        readonly postdata p = new postdata();

        public carikartform()
        {
            InitializeComponent();
            // Runs on every appearance, so returning to this page regenerates the code, clears the
            // main fields and reloads every list.
            Appearing += onAppearing;
        }

        async void onAppearing(object sender, EventArgs e)
        {
            base.OnAppearing();
            // Order matters: KullaniciSaticiAdiGetir can only pick a seller once SaticiGetir has
            // filled the seller list.
            await SaticiGetir();
            await SehirGetir();
            await AnagrupGetir();
            await OzelGrupGetir();
            await KullaniciSaticiAdiGetir();

        }
        async System.Threading.Tasks.Task SaticiGetir()
        {
            // Takes the first 25 characters of an uppercase hyphenated GUID, for example 21 hex
            // digits and four hyphens such as "1A2B3C4D-5E6F-7A8B-9C0D-1E2F3A4B5C6D" cut to
            // "1A2B3C4D-5E6F-7A8B-9C0D-1".
            kod.Text = System.Guid.NewGuid().ToString().ToUpper().Substring(0, 25);
            adi.Text = "";
            adres1.Text = "";
            yetkili.Text = "";
            string sonuc = await p.Yap("saticilar.ashx", "{'al':1}");

            if (!p.hata)
            {
                // A reply of five characters or fewer is treated as empty, and the picker keeps
                // its old items. Split keeps empty entries, so a trailing ';' adds a blank item.
                if (sonuc.Length > 5)
                {
                    string[] sonucdizi = sonuc.Split(';');
                    satici.Items.Clear();
                    foreach (string l in sonucdizi)
                    {
                        satici.Items.Add(l);
                    }
                    if (satici.Items.Count > 0)
                    {
                        satici.SelectedIndex = 0;
                    }

                }
            }
        }

        async System.Threading.Tasks.Task KullaniciSaticiAdiGetir()
        {
            // Sends the bare user name rather than a JSON body, and expects back a seller name as
            // plain text.
            string sonuc = await p.Yap("kullinicisaticiadi.ashx", genelayar.kullaniciadi);

            if (!p.hata)
            {

                if (!string.IsNullOrWhiteSpace(sonuc.Trim()))
                {
                    if (satici.Items.Count > 0)
                    {
                        // IndexOf returns -1 when the name is not in the list, and Math.Max turns
                        // that into 0, so the first seller stays selected.
                        satici.SelectedIndex = Math.Max(0, satici.Items.IndexOf(sonuc.Trim()));
                    }

                }
            }
        }
        async System.Threading.Tasks.Task SehirGetir()
        {
            string sonuc = await p.Yap("sehirler.ashx", "{'al':1}");
            if (!p.hata)
            {
                if (sonuc.Length > 5)
                {
                    string[] sonucdizi = sonuc.Split(';');
                    sehir.Items.Clear();
                    foreach (string il in sonucdizi)
                    {
                        sehir.Items.Add(il);
                    }
                    if (sehir.Items.Count > 0)
                    {
                        sehir.SelectedIndex = 0;
                        // Selects "İSTANBUL" when it is present; otherwise IndexOf gives -1 and
                        // the first city stays selected.
                        sehir.SelectedIndex = Math.Max(0, sehir.Items.IndexOf("İSTANBUL"));

                    }
                }
            }

        }

        async System.Threading.Tasks.Task AnagrupGetir()
        {
            string sonuc = await p.Yap("carianagruplar.ashx", "{'al':1}");
            if (!p.hata)
            {
                if (sonuc.Length > 5)
                {
                    string[] sonucdizi = sonuc.Split(';');
                    anagruplar.Items.Clear();
                    foreach (string grup in sonucdizi)
                    {
                        anagruplar.Items.Add(grup);
                    }
                    if (anagruplar.Items.Count > 0)
                    {
                        anagruplar.SelectedIndex = 0;
                    }
                }
            }

        }

        async System.Threading.Tasks.Task OzelGrupGetir()
        {
            string sonuc = await p.Yap("cariozelgruplar.ashx", "{'al':1}");

            if (!p.hata)
            {
                if (sonuc.Length > 5)
                {
                    string[] sonucdizi = sonuc.Split(';');
                    ozelgrup.Items.Clear();
                    foreach (string grup in sonucdizi)
                    {
                        ozelgrup.Items.Add(grup);
                    }
                    if (ozelgrup.Items.Count > 0)
                    {
                        ozelgrup.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when saving must stop, either because the name is blank or because the user
        /// answered "Hayır". It returns false only after "Evet".
        /// </summary>
        async System.Threading.Tasks.Task<bool> EksikVarmi()
        {
            if (string.IsNullOrEmpty(adi.Text.Trim()))
            {
                await DisplayAlert("Hata", "Cari Adı Boş Olamaz", "Tamam");
                return true;
            }
            else
            {
                if (await DisplayAlert("Soru", "Kayıt Yapmak İstiyor musunuz ?", "Evet", "Hayır"))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }

        }

        private async void kaydettusu_Clicked(object sender, EventArgs e)
        {
            if (!await EksikVarmi())
            {
                await KaydetGonder();
            }
        }


        async System.Threading.Tasks.Task KaydetGonder()
        {
            gosteractive.IsRunning = true;
            carikaydet b = new carikaydet();

            b.cari.KOD = kod.Text;
            b.cari.ADI = adi.Text.Trim();
            b.cari.YETKILI = yetkili.Text.Trim();
            b.cari.adres1 = adres1.Text.Trim();
            b.cari.adres2 = adres2.Text.Trim();
            b.cari.ILCE = ilce.Text.Trim();
            // A picker with no selection, for example when its list never loaded, sends an empty
            // string instead of null.
            b.cari.IL = sehir.SelectedItem?.ToString() ?? string.Empty;
            b.cari.OZELKOD = ozelgrup.SelectedItem?.ToString() ?? string.Empty;
            b.cari.anagrup = anagruplar.SelectedItem?.ToString() ?? string.Empty;
            b.cari.SATICIADI = satici.SelectedItem?.ToString() ?? string.Empty;
            b.cari.TEL1 = telefon1.Text.Trim();
            b.cari.TEL2 = telefon2.Text.Trim();
            b.cari.GSM = gsm.Text.Trim();
            b.cari.vergidairesi = vergidairesi.Text.Trim();
            b.cari.vergino = vergino.Text.Trim();
            b.cari.EMAIL = email.Text.Trim();
            b.cari.web = web.Text.Trim();
            // The note is sent untrimmed, unlike the other text fields.
            b.cari.notumuz = notumuz.Text;



            // The server signals success with the exact reply "1". Any other reply, or a set hata
            // flag, is shown to the user as an error.
            string serverdonus = await p.Yap("carikaydet.ashx", b.toJson());

            if (p.hata)
            {
                await DisplayAlert("Hata", "Hata Oluştu !\nHata:" + serverdonus, "Tamam");
            }
            else
            {
                if (serverdonus == "1")
                {
                    await DisplayAlert("Bilgi", "Kayıt Yapıldı !", "Tamam");
                }
                else
                {
                    await DisplayAlert("Hata", "Hata Oluştu !\nHata:" + serverdonus, "Tamam");
                }

            }
            // The spinner is stopped before the page is popped, and the page stays open after any
            // failure so the user can correct the data and retry.
            gosteractive.IsRunning = false;
            if (!p.hata && serverdonus == "1")
                await Navigation.PopAsync();


        }



    }
}
