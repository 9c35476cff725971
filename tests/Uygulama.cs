/*
 * Test host that opens the application on the console device against a temporary folder,
 * optionally backed by a local Sunucu whose address is first written into that folder's ayar.json.
 * The constructor resets the static Bilgi and genelayar state, and tests run one at a time because
 * that state is shared across tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using konsol;
using Newtonsoft.Json.Linq;
using SelviVio;
using SelviVio.model;
using sunucu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelviVio.Testler
{
    // Uygulamayı host'un kendi başlatışıyla, geçici bir klasördeki Bilgi ile ve (istenirse) boş bir yerel
    // porttaki sunucuya ayarlarından yönlenmiş olarak konsol cihazında açar.
    public sealed class Uygulama : IDisposable
    {
        public readonly Cihaz cihaz = new Cihaz();
        public readonly string klasor;
        public readonly Sunucu sunucu;
        HttpListener bozuk;
        public string ekran;

        public Uygulama(bool sunuculu = true, string klasor = null)
        {
            // A folder passed in keeps its existing ayar.json except for url, so another instance
            // can reopen the same data.
            this.klasor = klasor ?? Directory.CreateTempSubdirectory("selvivio").FullName;
            Bilgi.klasor = this.klasor;
            genelayar.girildimi = false;
            genelayar.demo = false;
            genelayar.kullanici = new gkullanici();
            genelayar.serialkey = "";
            // A port is chosen even without a server, so url always points at a local port; when
            // sunuculu is false, nothing listens there.
            int port = BosPort();
            if (sunuculu)
            {
                sunucu = new Sunucu(port);
                sunucu.Baslat();
            }
            string yol = Path.Combine(this.klasor, "ayar.json");
            var ayarlar = File.Exists(yol) ? JObject.Parse(File.ReadAllText(yol)) : new JObject();
            ayarlar["url"] = "http://127.0.0.1:" + port + "/istek/";
            File.WriteAllText(yol, ayarlar.ToString());
            // This runs after ayar.json is written, so startup sees the new url.
            ekran = Program.Baslat(cihaz);
        }

        static int BosPort()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once, and only the
            // number is kept.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Komutları sırayla verir, son ekranı döner.
        public string K(params string[] komutlar)
        {
            foreach (var k in komutlar) ekran = cihaz.Komut(k);
            return ekran;
        }

        public string Giris(string adi, string sifre)
        {
            return K("bas Giriş", "yaz txtkullanici " + adi, "yaz txtsifre " + sifre, "bas giristus");
        }

        // Sunucuyu durdurur; yerine her isteğe 200 ile JSON olmayan bir sayfa dönen bir dinleyici koyar.
        public void SunucuBoz()
        {
            // Needs a server, so it requires sunuculu to be true. The replacement listens on
            // genelayar.url and answers with the default status of 200.
            sunucu.Durdur();
            bozuk = new HttpListener();
            bozuk.Prefixes.Add(genelayar.url);
            bozuk.Start();
            Task.Run(async () =>
            {
                while (bozuk.IsListening)
                {
                    var c = await bozuk.GetContextAsync();
                    var sayfa = Encoding.UTF8.GetBytes("<html>Bakımda</html>");
                    c.Response.OutputStream.Write(sayfa, 0, sayfa.Length);
                    c.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            sunucu?.Durdur();
            bozuk?.Close();
        }
    }
}
