/*
 * Keeps the settings file and a single fatura.json as plain text in the static folder klasor.
 * GetYol and KaydetFatura create that folder before anything is written to it. Yukle and
 * YukleFatura read a missing file as an empty string instead of throwing.
 */
using System;
using System.IO;
using SelviVio.bilgi;

namespace SelviVio
{
    // Android başlığındaki IBilgi'nin bu makinedeki karşılığı: ayar dosyası ve kaydedilmemiş hareket bir klasörde
    // dosya olarak durur. Klasör SELVIVIO_KLASOR ile değişir; yoksa kullanıcının ~/.selvivio klasörüdür.
    public class Bilgi : IBilgi
    {
        /// <summary>
        /// Evaluated once, before the class is first used, so later changes to the environment
        /// variable do not move the folder; assigning this public field does.
        /// </summary>
        public static string klasor = Environment.GetEnvironmentVariable("SELVIVIO_KLASOR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".selvivio");

        string FaturaYol()
        {
            return Path.Combine(klasor, "fatura.json");
        }

        public string GetCihaz()
        {
            return Environment.MachineName;
        }

        public string GetYol()
        {
            Directory.CreateDirectory(klasor);
            return Path.Combine(klasor, "ayar.json");
        }

        public void Kaydet(string yol, string data)
        {
            File.WriteAllText(yol, data);
        }

        public string Yukle(string yol)
        {
            return File.Exists(yol) ? File.ReadAllText(yol) : "";
        }

        public void ProgramKapat()
        {
            Environment.Exit(0);
        }

        public void KaydetFatura(string data)
        {
            Directory.CreateDirectory(klasor);
            Kaydet(FaturaYol(), data);
        }

        public string YukleFatura()
        {
            return Yukle(FaturaYol());
        }

        public void FaturaSil()
        {
            // Deleting a file that is absent from an existing folder does not throw.
            File.Delete(FaturaYol());
        }

        public bool FaturaVarmi()
        {
            return File.Exists(FaturaYol());
        }
    }
}
