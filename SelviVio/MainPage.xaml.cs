/*
 * Builds the app's main menu page, which loads saved settings and sets up the shared HTTP client
 * when constructed, then fills the menu list. Picking a menu item runs one handler by its id. Each
 * handler sends a user who is not yet logged in to the login page instead. When logged in, some
 * handlers first ask HakVarmi whether the user may open that section, and push the section page
 * only on a yes.
 */
using SelviVio.bilgi;
using SelviVio.fatura;
using SelviVio.tahsilat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelviVio.listeler;
using System;
using System.Threading.Tasks;

namespace SelviVio
{
	public partial class MainPage : ContentPage
	{
        public MainPage ()
		{
			InitializeComponent ();
            // Called before the settings are loaded, so any path it sets up is in place when Yukle
            // reads.
            DependencyService.Get<IBilgi>().GetYol();
            ayar yeniayar = new ayar();
            yeniayar.Yukle();
            // The header goes on the static client in genelayar, so every later request sent
            // through that client asks for JSON.
            genelayar.client.DefaultRequestHeaders.Add("Accept", "application/json");
            ListViewMenu.ItemsSource = menudata.menulist;
        }

        private async Task SiparisListesiAc(int turu)
        {
            if (!genelayar.girildimi)
            {
                girisekran giris = new girisekran();
                await Navigation.PushAsync(giris);
            }
            else
            {
                // Any turu other than 14 or 114 leaves izin false, so no page is pushed. For
                // example, 14 checks the "SİPARİŞSEVK" right and opens frmsiparissevk(14) only if
                // it is granted.
                bool izin = false;
                if (turu == 14)
                {
                    izin = await HakVarmi("SİPARİŞSEVK");
                }
                if (turu == 114)
                {
                    izin = await HakVarmi("SİPARİŞKABUL");
                }
                if (izin)
                {
                    await Navigation.PushAsync(new frmsiparissevk(turu));
                }
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
        }

        private void Tus1Bas(object sender, EventArgs e)
        {
        }

        private async Task AyarAc()
        {
            await Navigation.PushAsync(new formayar());
        }

        private async Task FaturaGirAc()
        {
            if (!genelayar.girildimi)
            {
                girisekran giris = new girisekran();
                await Navigation.PushAsync(giris);
            }
            else
            {
                // Invoice entry is opened without a HakVarmi check, unlike the other sections.
                await Navigation.PushAsync(new faturagir());
            }
        }

        private async Task TahsilatGirAc()
        {
            if (!genelayar.girildimi)
            {
                girisekran giris = new girisekran();
                await Navigation.PushAsync(giris);
            }
            else
            {
                if (await HakVarmi("TAHSİLAT"))
                {
                    await Navigation.PushAsync(new tahsilatform());
                }
            }
        }

        private async Task CariListesiAc()
        {
            if (!genelayar.girildimi)
            {
                girisekran giris = new girisekran();
                await Navigation.PushAsync(giris);
            }
            else
            {
                if (await HakVarmi("CARİ"))
                {
                    await Navigation.PushAsync(new carilistesi(false));
                }
            }
        }

        private async void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this event again with a null item,
            // and this check ignores that second call. Clearing the selection also lets the same
            // row be tapped again.
            if (e.SelectedItem != null)
            {
                anamenu anamenu = e.SelectedItem as anamenu;

                if (anamenu.id == 0)//irsaliye sevk
                {
                    await SiparisListesiAc(14);
                }
                if (anamenu.id == 1)//irsaliye kabul
                {
                    await SiparisListesiAc(114);
                }
                if (anamenu.id == 4)//fatura giriş
                {
                    await FaturaGirAc();
                }
                if (anamenu.id == 2)//ayar
                {
                    await AyarAc();
                }
                if (anamenu.id == 5)//tahsilat
                {
                    await TahsilatGirAc();
                }
                if (anamenu.id == 6)//cari
                {
                    await CariListesiAc();
                }
                if (anamenu.id == 3)//cikis
                {
                    // No page is pushed for id 3; the platform service shuts the program down.
                    DependencyService.Get<IBilgi>().ProgramKapat();
                }
                ((ListView)sender).SelectedItem = null;
            }

        }

        async Task<bool> HakVarmi(string bolum)
        {
            // In demo mode every section is allowed without asking the server.
            if (genelayar.demo)
            {
                return true;
            }
            yetkisor yetki = new yetkisor(genelayar.kullaniciadi, genelayar.kullanicisifre, bolum);
            await yetki.Yap();
            // Only the exact string "1" grants access; any other result counts as a refusal.
            if (yetki.sonuc == "1")
            {
                yetki = null;
                return true;
            }
            else
            {
                // The alert is posted to the UI thread and not awaited, so false is returned
                // before the user closes it.
                Device.BeginInvokeOnMainThread(YetkiYokGoster);
                yetki = null;
                return false;
            }
            
        }

        void YetkiYokGoster()
        {
            DisplayAlert("Uyarı", "Bu bölüme girme yetkiniz yok", "Tamam");
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Opens the login page whether or not the user is already logged in.
            Navigation.PushAsync(new girisekran());
        }
    }
}
