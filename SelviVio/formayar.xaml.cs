/*
 * Settings page that shows the values from genelayar in entry fields and, on save, validates them,
 * writes them through ayar and reloads so that genelayar picks up the change before the page
 * returns to the previous one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio
{
    public partial class formayar : ContentPage
    {

        public formayar()
        {
            // The fields read genelayar, so ayar.Yukle must already have run for the page to show
            // stored values.
            InitializeComponent();
            this.txturl.Text = genelayar.url;
            this.txtbarkodayrac.Text = genelayar.barkodayraci;
            this.txtsatirbasamak.Text = genelayar.satirbasamak.ToString();
            this.txttutarbasamak.Text = genelayar.tutarbasamak.ToString();
            this.txtgirisevrakseri.Text = genelayar.girisevrakseri;
            this.txtgirisevraksira.Text = genelayar.girisevraksira.ToString();
            this.txtcikisevrakseri.Text = genelayar.cikisevrakseri;
            this.txtcikisevraksira.Text = genelayar.cikisevraksira.ToString();
            this.txtsiparisevrakseri.Text = genelayar.siparisseri;
            this.txtsiparisevraksira.Text = genelayar.siparissira.ToString();
            this.txttahsilatseri.Text = genelayar.tahsilatseri;
            this.txttahsilatsira.Text = genelayar.tahsilatsira.ToString();
            this.stokmiktaruayari.IsChecked = genelayar.stokmiktaruyari;

        }

        async void kaydettus_Clicked(object sender, EventArgs e)
        {
            // Validation stops at the first failure, shows an alert and saves nothing.
            if (this.txturl.Text.Trim() == "")
            {
                await this.DisplayAlert("Hata", "URL Boş olamaz !", "Tamam");
                return;
            }
            if (this.txtbarkodayrac.Text.Trim() == "")
            {
                await this.DisplayAlert("Hata", "Barkod Ayracı Boş Olamaz", "Tamam");
                this.txtbarkodayrac.Focus();
                return;
            }
            else
            {
                // The separator must be a single character after trimming: "*" passes, while "**"
                // is rejected.
                if (this.txtbarkodayrac.Text.Trim().Length > 1)
                {
                    await this.DisplayAlert("Hata", "Lütfen 1 Harf Kullanın", "Tamam");
                    return;
                }
            }

            // A fresh ayar starts from the constructor defaults, with yol from the platform
            // service, and only the fields set below override them.
            ayar ayar = new ayar();
            ayar.url = this.txturl.Text;
            ayar.barkodayraci = this.txtbarkodayrac.Text;
            // A non-numeric value in any number field makes Convert.ToInt32 throw FormatException,
            // which ends the save with an alert before Kaydet runs.
            try
            {
                ayar.tutarbasamak = Convert.ToInt32(this.txttutarbasamak.Text.Trim());
                ayar.satirbasamak = Convert.ToInt32(this.txtsatirbasamak.Text.Trim());
                ayar.girisevrakseri = this.txtgirisevrakseri.Text.Trim();
                ayar.girisevraksira = Convert.ToInt32(this.txtgirisevraksira.Text.Trim());
                ayar.cikisevrakseri = this.txtcikisevrakseri.Text.Trim();
                ayar.cikisevraksira = Convert.ToInt32(this.txtcikisevraksira.Text.Trim());
                ayar.siparisseri = this.txtsiparisevrakseri.Text.Trim();
                ayar.siparissira = Convert.ToInt32(this.txtsiparisevraksira.Text.Trim());
                ayar.tahsilatseri = this.txttahsilatseri.Text.Trim();
                ayar.tahsilatsira = Convert.ToInt32(this.txttahsilatsira.Text.Trim());
            }
            catch (FormatException)
            {
                await this.DisplayAlert("Hata", "Lütfen Geçerli Bir Sayı Giriniz !", "Tamam");
                return;
            }
            // Credentials and sakla are not on this page, so they are carried over from genelayar
            // rather than left at the defaults.
            ayar.kullaniciadi = genelayar.kullaniciadi;
            ayar.kullanicisifre = genelayar.kullanicisifre;
            ayar.stokmiktaruyari = this.stokmiktaruayari.IsChecked;
            ayar.sakla = genelayar.sakla;
            ayar.Kaydet();
            // Calling Yukle right after Kaydet copies the saved values into genelayar, so other
            // pages see the new settings.
            ayar.Yukle();
            await this.DisplayAlert("Bilgi", "Kayıt Yapıldı", "Tamam");
            await this.Navigation.PopAsync();
        }

    }
}
