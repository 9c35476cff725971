using SelviVio.model;
using System;
using System.Threading.Tasks;

namespace SelviVio
{
    public static class Util
    {
        // Sayfanın verisini arka planda yükler; yüklerken çıkan hata kaybolmaz: gösterge kapanır, hata ana iş parçacığında gösterilir.
        public static void ArkadaYukle(Xamarin.Forms.Page sayfa, Func<Task> yukle, Action<bool> calisangoster)
        {
            Task.Run(async () =>
            {
                try
                {
                    await yukle();
                }
                catch (Exception ex)
                {
                    sayfa.IsBusy = false;
                    calisangoster(false);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => sayfa.DisplayAlert("Hata", ex.Message, "Tamam"));
                }
            });
        }
        public static string Formatla(double sayi, int basamak)
        {
            return String.Format("{0:N" + basamak + "}", sayi); //basamak->N2 iki basamak
        }
        public static int DepoNo(string adi)
        {
            int ss = 0;
            for (int i = 0; i < genelayar.kullanici.depolar.Count; i++)
            {
                if (genelayar.kullanici.depolar[i].depokod == adi)
                {
                    ss = genelayar.kullanici.depolar[i].depono;
                    break;
                }
            }
            return ss;
        }
        public static int KurNo(string adi)
        {
            int ss = 1;
            switch (adi)
            {
                case "TL":
                    ss = 1;
                    break;
                case "$":
                    ss = 2;
                    break;
                case "€":
                    ss = 3;
                    break;
                case "USD":
                    ss = 2;
                    break;
                case "EUR":
                    ss = 3;
                    break;
                default:
                    ss = 1;
                    break;
            }
            return ss;
        }

        public static bool SatisMi(string adi)
        {
            bool sonuc = false;
            switch (adi)
            {
                case "Satış İrsaliyesi":
                    sonuc = true;
                    break;
                case "Satış Faturası":
                    sonuc = true;
                    break;
                case "Alış İade Faturası":
                    sonuc = true;
                    break;
                case "Alış İade İrsaliyesi":
                    sonuc = true;
                    break;
                case "Depo Transfer Fişi":
                    sonuc = true;
                    break;
                default:
                    sonuc = false;
                    break;
            }
            return sonuc;
        }
    }
}
