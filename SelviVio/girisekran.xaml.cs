/*
 * Runs the login page. Each time the page appears, the credential fields are cleared and then
 * refilled from genelayar when sakla is set. The button handler builds a kullanici request and
 * gets a reply, either fixed demo data or a post through postdata. It deserializes the reply into
 * gkullanici. When sonuc is "1", it stores the user in genelayar, persists settings through
 * ayar.AyarSakla and pops the page.
 */
using Newtonsoft.Json;
using SelviVio.istekmodel;
using SelviVio.model;

using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using System.Net.Http;
using System.Text;



namespace SelviVio
{
    public partial class girisekran : ContentPage
    {
        /// <summary>
        /// Shared HTTP helper; its hata and hatamesaj members are read after Yap to detect a failed
        /// request.
        /// </summary>
        readonly postdata p = new postdata();
        public girisekran()
        {
            InitializeComponent();

            // Subscribing here runs the reset on every appearance, not only when the page is
            // constructed.
            Appearing += OnAppearing;
        }

        void OnAppearing(object sender, EventArgs e)
        {
            txtkullanici.Text = "";
            txtsifre.Text = "";
            if(genelayar.sakla)
            {
                txtkullanici.Text = genelayar.kullaniciadi;
                txtsifre.Text = genelayar.kullanicisifre;
                hatirla.IsChecked = true;
            }
        }

        private async void giristus_Clicked(object sender, EventArgs e)
        {

            yukleniyor.IsVisible = true;
            yukleniyor.IsRunning = true;
            // Hiding the button while the spinner runs keeps a second login from starting before
            // this one finishes.
            giristus.IsVisible = false;
            IsBusy= true;
            var g = new kullanici();
            g.adi = txtkullanici.Text;
            g.sifre = txtsifre.Text;
            // An empty serial key is replaced with a new GUID, kept in genelayar.serialkey and
            // sent with this request.
            if (g.serialkey == "")
            {
                Guid id = Guid.NewGuid();
                genelayar.serialkey = id.ToString();
                g.serialkey = genelayar.serialkey;
            }
            string jsongiris = g.toJson();
            string gelendata = "";
            gkullanici k = null;

            // The demo/demo credentials, in any letter case, skip the network. A built-in reply
            // with sonuc "1" and one depot lets the rest of the flow succeed.
            if ((g.adi.ToLower() == "demo") && (g.sifre.ToLower() == "demo"))
            {
                genelayar.demo = true;
                gelendata = " {\t\"sonuc\": \"1\",  \t\"adi\": \"\",  \t\"sifre\": \"\",  \t\"depokod\": \"MERKEZ\",  \t\"alisfiyati\": 1,  \t\"ok\": 1,  \t\"faturaseri\": \"\",  \t\"irsaliyeseri\": \"\",  \t\"depolar\": [{  \t\t\"depono\": 1,  \t\t\"depokod\": \"MERKEZ\"  \t}  \t],  \t\"depono\": 1,  \t\"eksisatis\": 0,      \"kayitlimi\":1  } ";
            }
            else
            {
                genelayar.demo = false;
                gelendata = await p.Yap("kullanici.ashx", jsongiris);
            }
                
            if (!p.hata)
            {
                k = JsonConvert.DeserializeObject<gkullanici>(gelendata);
                if (!p.hata && k.sonuc == "1")
                {
                    genelayar.girildimi = true;
                    genelayar.kullaniciadi = txtkullanici.Text;
                    genelayar.kullanicisifre = txtsifre.Text;
                    genelayar.kullanici = k;
                    // hatirla's state is saved as sakla, which OnAppearing checks to decide
                    // whether to refill the fields.
                    genelayar.sakla = hatirla.IsChecked;
                    var ay = new ayar();
                    ay.AyarSakla();
                }
                else
                {
                    genelayar.girildimi = false;
                }
            }
            else
            {
                // After a transport error the UI is restored and the method returns before the
                // navigation step.
                await DisplayAlert("Hata", p.hatamesaj, "Tamam");
                giristus.IsVisible = true;
                yukleniyor.IsVisible = false;
                yukleniyor.IsRunning = false;
                IsBusy = false;
                return;
            }

            giristus.IsVisible = true;
            yukleniyor.IsVisible = false;
            yukleniyor.IsRunning = false;
            IsBusy = false;

            if(genelayar.girildimi)
                await Navigation.PopAsync();
            else
                await DisplayAlert("Hata", "Kullanıcı adı veya şifresi Hatalı", "Tamam");
        }


        /// <summary>
        /// Posts data as UTF-8 JSON to kullanici.ashx under genelayar.url and reads the body only
        /// on a success status; nothing is returned.
        /// </summary>
        static async Task Getir(string data)
        {
            HttpClient httpClient = new HttpClient();
            httpClient.MaxResponseContentBufferSize = 2000000000;
            var uri = new Uri(genelayar.url + "kullanici.ashx");
            var content = new StringContent(data, Encoding.UTF8, "application/json");
            HttpResponseMessage response =  null;
            response = await httpClient.PostAsync(uri, content);
            if (response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync();
                
            }
        }

    }
}
