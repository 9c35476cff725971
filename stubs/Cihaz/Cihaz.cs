// Telefonun yerine geçen konsol cihazı: ekran, dokunma ve klavye bir konsoldur. Uygulama tek bir ana iş parçacığı
// döngüsünde çalışır; her komuttan sonra cihaz uygulama boşa çıkana kadar bekler ve üstteki sayfayı yazar.
// Bir olay işleyicisinden kaçan hata, telefonda uygulamayı çökerteceği gibi, çalışmayı bitirir.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace konsol
{
    public class CihazHatasi : Exception
    {
        public CihazHatasi(string mesaj, Exception ic = null) : base(mesaj, ic) { }
    }

    public class Cihaz
    {
        static int istekler;
        static Gozcu gozcu;
        readonly TextWriter cikti;
        readonly BlockingCollection<Action> kuyruk = new BlockingCollection<Action>();
        readonly List<string> sesler = new List<string>();
        readonly int taban = Calisanlar();
        int bekleyen;
        Exception hata;
        NavigationPage yigin;

        public Cihaz(TextWriter cikti = null)
        {
            this.cikti = cikti;
            var ana = new Thread(Dongu) { IsBackground = true, Name = "ana" };
            Device.anaiplik = ana;
            Device.anadongu = Gonder;
            ana.Start();
            lock (Uyari.bekleyenler) Uyari.bekleyenler.Clear();
            Oynatici.calindi += n => { lock (sesler) sesler.Add("♪ ses çalındı (" + n + " bayt)"); };
            lock (typeof(Cihaz))
                gozcu = gozcu ?? new Gozcu();
        }

        void Gonder(Action is_)
        {
            Interlocked.Increment(ref bekleyen);
            kuyruk.Add(is_);
        }

        void Dongu()
        {
            SynchronizationContext.SetSynchronizationContext(new AnaBaglam(this));
            foreach (var is_ in kuyruk.GetConsumingEnumerable())
            {
                try { is_(); }
                catch (Exception e) { hata = hata ?? e; }
                finally { Interlocked.Decrement(ref bekleyen); }
            }
        }

        class AnaBaglam : SynchronizationContext
        {
            readonly Cihaz cihaz;
            public AnaBaglam(Cihaz cihaz) { this.cihaz = cihaz; }
            public override void Post(SendOrPostCallback d, object state) { cihaz.Gonder(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        // Süren HTTP isteklerini (cevabın gövdesi okunana kadar) sayar: istek sürerken uygulama boşta sayılmaz.
        class Gozcu : EventListener
        {
            protected override void OnEventSourceCreated(EventSource kaynak)
            {
                if (kaynak.Name == "System.Net.Http") EnableEvents(kaynak, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs olay)
            {
                if (olay.EventName == "RequestStart") Interlocked.Increment(ref istekler);
                if (olay.EventName == "RequestStop") Interlocked.Decrement(ref istekler);
            }
        }

        // Ana döngüde çalıştırır; kullanım hatası mesaj olarak döner, uygulamanın hatası çalışmayı bitirir.
        string Ana(Func<string> is_)
        {
            string sonuc = null;
            var bitti = new ManualResetEventSlim();
            Gonder(() =>
            {
                try { sonuc = is_(); }
                catch (CihazHatasi e) { sonuc = e.Message; }
                finally { bitti.Set(); }
            });
            bitti.Wait();
            return sonuc;
        }

        // İş havuzunda çalışan iş parçacıkları; cihazı kuranınki (test koşucusu gibi) taban sayılır.
        static int Calisanlar()
        {
            ThreadPool.GetMaxThreads(out int enfazla, out _);
            ThreadPool.GetAvailableThreads(out int bosta, out _);
            return enfazla - bosta;
        }

        bool Bos()
        {
            return Volatile.Read(ref bekleyen) == 0 && Volatile.Read(ref istekler) == 0 && ThreadPool.PendingWorkItemCount == 0 && Calisanlar() <= taban;
        }

        void BekleBos()
        {
            var son = DateTime.UtcNow.AddSeconds(20);
            for (int sakin = 0; sakin < 4 && DateTime.UtcNow < son;)
            {
                Thread.Sleep(5);
                sakin = Bos() ? sakin + 1 : 0;
            }
            if (hata != null) throw new CihazHatasi("Uygulama çöktü: " + hata.Message, hata);
        }

        Page Ust => yigin.sayfalar.Last();

        public string Baslat(Func<Application> uygulama)
        {
            Ana(() =>
            {
                yigin = (NavigationPage)uygulama().MainPage;
                Ust.SendAppearing();
                return null;
            });
            return Komut("ekran");
        }

        public string Komut(string satir)
        {
            var parca = satir.Trim().Split(new[] { ' ' }, 2);
            string mesaj = Ana(() => Yap(parca[0], parca.Length > 1 ? parca[1] : ""));
            BekleBos();
            string ekran = (mesaj == null ? "" : "> " + mesaj + "\n") + Ekran();
            cikti?.Write(ekran);
            return ekran;
        }

        public string Ekran()
        {
            return Ana(Ciz);
        }

        string Yap(string komut, string kalan)
        {
            Uyari uyari;
            lock (Uyari.bekleyenler) uyari = Uyari.bekleyenler.FirstOrDefault();
            var sozler = kalan.Split(new[] { ' ' }, 2);
            string ad = sozler[0], geri = sozler.Length > 1 ? sozler[1] : "";
            var satir = Satir(ad, geri);
            if (uyari != null && komut != "evet" && komut != "hayir" && komut != "cevap" && komut != "ekran")
                throw new CihazHatasi("Önce uyarıyı cevaplayın");
            switch (komut)
            {
                case "": case "ekran": return null;
                case "yaz":
                    {
                        var metin = satir != null ? satir.Item3 : geri;
                        var e = satir != null ? Sec<View>(satir.Item1, satir.Item2) : Bul<View>(ad);
                        if (e is Entry giris && giris.IsEnabled && !giris.IsReadOnly) giris.Text = metin;
                        else if (e is Editor editor && editor.IsEnabled) editor.Text = metin;
                        else throw new CihazHatasi("Yazılamaz: " + ad);
                        e.GeriYaz("Text", metin);
                        return null;
                    }
                case "gir":
                    Bul<Entry>(ad).SendCompleted();
                    return null;
                case "bas":
                    {
                        if (satir != null) { Sec<Button>(satir.Item1, satir.Item2).SendClicked(); return null; }
                        var arac = Ust.ToolbarItems.FirstOrDefault(t => t.ad == kalan || t.Text == kalan);
                        if (arac != null) { arac.SendClicked(); return null; }
                        var tus = Gorunenler(Ust).OfType<Button>().FirstOrDefault(b => b.ad == kalan || b.Text == kalan)
                            ?? throw new CihazHatasi("Bulunamadı: " + kalan);
                        if (!tus.IsEnabled) throw new CihazHatasi("Kapalı: " + kalan);
                        tus.SendClicked();
                        return null;
                    }
                case "sec":
                    {
                        var v = Bul<View>(ad);
                        int.TryParse(geri, out int n);
                        if (v is ListView liste)
                            liste.SelectedItem = (n.ToString() == geri ? Hucre(liste, n) : liste.Hucreler.FirstOrDefault(h => HucreYazi(h).Contains(geri))
                                ?? throw new CihazHatasi("Satır yok: " + geri)).BindingContext;
                        else if (v is Picker secici)
                            secici.SelectedIndex = n.ToString() == geri ? n : secici.Items.IndexOf(geri) >= 0 ? secici.Items.IndexOf(geri) : throw new CihazHatasi("Seçenek yok: " + geri);
                        else throw new CihazHatasi("Seçilemez: " + ad);
                        return null;
                    }
                case "tarih":
                    Bul<DatePicker>(ad).Date = DateTime.ParseExact(geri, "dd.MM.yyyy", CultureInfo.InvariantCulture);
                    return null;
                case "isaretle":
                    {
                        var v = Bul<View>(ad);
                        if (v is Switch s) s.IsToggled = !s.IsToggled;
                        else if (v is CheckBox c) c.IsChecked = !c.IsChecked;
                        else throw new CihazHatasi("İşaretlenemez: " + ad);
                        return null;
                    }
                case "menu":
                    {
                        var p = kalan.Split(new[] { ' ' }, 3);
                        var hucre = p.Length == 3 && int.TryParse(p[1], out int n) ? Hucre(Bul<ListView>(p[0]), n) : throw new CihazHatasi("menu LIST N METİN");
                        (hucre.ContextActions.FirstOrDefault(m => m.Text == p[2]) ?? throw new CihazHatasi("Menü yok: " + p[2])).SendClicked();
                        return null;
                    }
                case "geri":
                    if (yigin.sayfalar.Count < 2) throw new CihazHatasi("Geri gidilecek sayfa yok");
                    yigin.PopAsync();
                    return null;
                case "evet": case "hayir": case "cevap":
                    if (uyari == null) throw new CihazHatasi("Cevap bekleyen uyarı yok");
                    lock (Uyari.bekleyenler) Uyari.bekleyenler.Remove(uyari);
                    uyari.cevap.SetResult(komut == "hayir" ? null : komut == "cevap" ? kalan : uyari.istem ? uyari.ilkdeger : "");
                    return null;
                case "okut":
                    if (!(Ust is ZXingScannerPage tarayici)) throw new CihazHatasi("Tarayıcı açık değil");
                    tarayici.Okut(kalan);
                    return null;
                default:
                    throw new CihazHatasi("Bilinmeyen komut: " + komut);
            }
        }

        // "LIST N AD [METİN]": bir satırın içindeki görünüm.
        Tuple<ViewCell, string, string> Satir(string ad, string geri)
        {
            var p = geri.Split(new[] { ' ' }, 3);
            if (!(Gorunenler(Ust).FirstOrDefault(v => v.ad == ad) is ListView liste) || p.Length < 2 || !int.TryParse(p[0], out int n)) return null;
            return Tuple.Create(Hucre(liste, n), p[1], p.Length > 2 ? p[2] : "");
        }

        static T Sec<T>(ViewCell hucre, string ad) where T : View
        {
            return Gorunenler(hucre.View).OfType<T>().FirstOrDefault(v => v.ad == ad || (v as Button)?.Text == ad) ?? throw new CihazHatasi("Satırda yok: " + ad);
        }

        static ViewCell Hucre(ListView liste, int n)
        {
            return n >= 0 && n < liste.Hucreler.Count ? liste.Hucreler[n] : throw new CihazHatasi("Satır yok: " + n);
        }

        T Bul<T>(string ad) where T : View
        {
            var v = Gorunenler(Ust).FirstOrDefault(g => g.ad == ad) as T ?? throw new CihazHatasi("Bulunamadı: " + ad);
            if (!v.IsEnabled) throw new CihazHatasi("Kapalı: " + ad);
            return v;
        }

        static IEnumerable<View> Gorunenler(Element e)
        {
            if (e is View v)
            {
                if (!v.IsVisible) yield break;
                yield return v;
            }
            foreach (var c in e.Cocuklar)
                foreach (var g in Gorunenler(c))
                    yield return g;
        }

        static string Tek(string metin) { return (metin ?? "").Replace("\n", " / "); }

        static string HucreYazi(ViewCell h)
        {
            return string.Join(" | ", Gorunenler(h.View).Select(v => Yazi(v, true)).Where(y => y != null));
        }

        static string Yazi(View v, bool satirda)
        {
            switch (v)
            {
                case Label l: return Tek(l.Text ?? l.FormattedText?.ToString());
                case Entry e: return (satirda ? e.ad + "=" : "") + "\"" + (e.IsPassword ? new string('*', (e.Text ?? "").Length) : e.Text) + "\"" + (e.IsEnabled && !e.IsReadOnly ? "" : " (kapalı)");
                case Editor e: return "\"" + Tek(e.Text) + "\"";
                case Button b: return "[" + b.Text + "]" + (b.IsEnabled ? "" : " (kapalı)");
                case Picker p: return string.Join(" | ", p.Items.Select((s, i) => i == p.SelectedIndex ? "*" + s + "*" : s));
                case DatePicker d: return d.Date.ToString("dd.MM.yyyy");
                case Switch s: return s.IsToggled ? "açık" : "kapalı";
                case CheckBox c: return c.IsChecked ? "[x]" : "[ ]";
                case ActivityIndicator a: return a.IsRunning ? "çalışıyor" : null;
                case Image i: return (satirda ? "resim: " : "") + i.Source;
                default: return null;
            }
        }

        string Ciz()
        {
            var s = new StringWriter();
            s.WriteLine("=== " + Ust.Title + (Ust.BackgroundColor.ToString() == "" ? "" : " (" + Ust.BackgroundColor + ")") + " ===");
            if (Ust.ToolbarItems.Count > 0) s.WriteLine("araçlar: " + string.Join(" ", Ust.ToolbarItems.Select(t => "[" + t.Text + "]")));
            foreach (var v in Gorunenler(Ust))
            {
                string yazi = Yazi(v, false);
                string ad = v.GetType().Name + (v.ad == null ? "" : " " + v.ad);
                if (v is ListView liste)
                {
                    s.WriteLine(ad + ": " + liste.Hucreler.Count + " satır");
                    for (int i = 0; i < liste.Hucreler.Count; i++)
                    {
                        var h = liste.Hucreler[i];
                        var menu = h.ContextActions.Count == 0 ? "" : "  {" + string.Join(", ", h.ContextActions.Select(m => m.Text)) + "}";
                        s.WriteLine("  " + i + (Equals(h.BindingContext, liste.SelectedItem) && h.BindingContext != null ? "*" : "") + ": " + HucreYazi(h) + menu);
                    }
                }
                else if (yazi != null) s.WriteLine(ad + ": " + yazi);
            }
            lock (sesler) { foreach (var ses in sesler) s.WriteLine(ses); sesler.Clear(); }
            lock (Uyari.bekleyenler)
                foreach (var u in Uyari.bekleyenler)
                    s.WriteLine("! " + u.baslik + ": " + Tek(u.mesaj) + (u.istem ? " [" + u.ilkdeger + "]" : "") + " (" + string.Join("/", new[] { u.kabul, u.iptal }.Where(c => c != null)) + ")");
            return s.ToString();
        }
    }
}
