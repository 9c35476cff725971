using System;
using konsol;
using SelviVio.bilgi;
using Xamarin.Forms;

namespace SelviVio
{
    // Örnek host: uygulamayı konsol cihazında çalıştırır; komutlar standart girişten, bir satıra bir komut.
    public static class Program
    {
        public static string Baslat(Cihaz cihaz)
        {
            DependencyService.Register<IBilgi, Bilgi>();
            return cihaz.Baslat(() => new App());
        }

        static void Main()
        {
            var cihaz = new Cihaz(Console.Out);
            Baslat(cihaz);
            string satir;
            while ((satir = Console.ReadLine()) != null)
                cihaz.Komut(satir);
        }
    }
}
