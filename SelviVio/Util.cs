/*
 * Shared helpers for pages: running a loader in the background with error reporting, formatting
 * numbers, and mapping display names to numbers or flags. DepoNo reads the user's list held in
 * genelayar, so it can only find a match after that list is filled; the other helpers are fixed
 * lookups.
 */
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
            // The returned task is not awaited, so the caller continues at once. On success
            // nothing here clears IsBusy or calls calisangoster, so that is left to yukle.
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
            // The N format follows the current culture; for example, 1234.5 with basamak 2 gives
            // "1,234.50" under en-US.
            return String.Format("{0:N" + basamak + "}", sayi); //basamak->N2 iki basamak
        }
        public static int DepoNo(string adi)
        {
            int sonuc = 0;
            // This is a linear search by depokod, and the first match wins; no match or an empty
            // list returns 0.
            for (int i = 0; i < genelayar.kullanici.depolar.Count; i++)
            {
                if (genelayar.kullanici.depolar[i].depokod == adi)
                {
                    sonuc = genelayar.kullanici.depolar[i].depono;
                    break;
                }
            }
            return sonuc;
        }
        public static int KurNo(string adi)
        {
            int sonuc = 1;
            // Symbols and codes map to the same numbers: TL gives 1, $ or USD gives 2, and € or
            // EUR gives 3. Any other text, including null, falls back to 1.
            switch (adi)
            {
                case "TL":
                    sonuc = 1;
                    break;
                case "$":
                    sonuc = 2;
                    break;
                case "€":
                    sonuc = 3;
                    break;
                case "USD":
                    sonuc = 2;
                    break;
                case "EUR":
                    sonuc = 3;
                    break;
                default:
                    sonuc = 1;
                    break;
            }
            return sonuc;
        }

        public static bool SatisMi(string adi)
        {
            bool sonuc = false;
            // This returns true only for the five listed names, matched exactly and
            // case-sensitively; any other text or null gives false.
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
