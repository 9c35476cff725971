/*
 * Interface for platform helpers: a device string, a path, saving and loading text by path,
 * closing the program, and separate Fatura storage.
 */
using System.Net.Http;
using SelviVio.model;

namespace SelviVio.bilgi
{
    public interface IBilgi
    {
        // Yardımcı metotlar: cihaz bilgisi, kayıt/yükleme
        string GetCihaz();

        string GetYol();

        void Kaydet(string yol, string data);

        string Yukle(string yol);

        void ProgramKapat();

        /// <summary>
        /// Unlike Kaydet and Yukle, the Fatura methods take no path.
        /// </summary>
        void KaydetFatura(string data);

        string YukleFatura();

        void FaturaSil();

        bool FaturaVarmi();
    }
}
