// Xamarin.Forms yerine geçen düz stand-in: sayfalar, gezinti, uyarılar, ana iş parçacığı ve DependencyService.
// Uyarı ve istemler cihaz cevap verene kadar bekler; cihaz (stubs/Cihaz) ana döngüyü kurar.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PopToRootAsync();
    }

    // Cevap bekleyen bir DisplayAlert ya da DisplayPromptAsync.
    internal class Uyari
    {
        internal static readonly List<Uyari> bekleyenler = new List<Uyari>();
        internal string baslik, mesaj, kabul, iptal, ilkdeger;
        internal bool istem;
        internal readonly TaskCompletionSource<string> cevap = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        // Telefondaki gibi, uyarı yalnız ana iş parçacığından gösterilir.
        internal static Task<string> Goster(Uyari u)
        {
            if (Device.anaiplik != null && Thread.CurrentThread != Device.anaiplik)
                throw new InvalidOperationException("Uyarı ana iş parçacığı dışından gösterilemez");
            lock (bekleyenler) bekleyenler.Add(u);
            return u.cevap.Task;
        }
    }

    public class Page : VisualElement
    {
        public Page() { ToolbarItems = new ElementListesi<ToolbarItem>(this); }

        internal NavigationPage yigin;
        public string Title { get; set; }
        public bool IsBusy { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; }
        public INavigation Navigation => yigin;
        public event EventHandler Appearing;

        protected virtual void OnAppearing() { }

        internal void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Uyari.Goster(new Uyari { baslik = title, mesaj = message, iptal = cancel });
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return await Uyari.Goster(new Uyari { baslik = title, mesaj = message, kabul = accept, iptal = cancel }) != null;
        }

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel",
            string placeholder = null, int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
        {
            // The placeholder, maxLength and keyboard arguments are ignored in this stub, whereas
            // Xamarin.Forms applies them to the prompt's input field.
            return Uyari.Goster(new Uyari { baslik = title, mesaj = message, kabul = accept, iptal = cancel, istem = true, ilkdeger = initialValue });
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View icerik;
        public View Content { get { return icerik; } set { icerik = value; Bagla(value); } }
        internal override IEnumerable<Element> Cocuklar => ToolbarItems.Cast<Element>().Concat(icerik == null ? new Element[0] : new Element[] { icerik });
    }

    public class NavigationPage : Page, INavigation
    {
        internal readonly List<Page> sayfalar = new List<Page>();

        public NavigationPage(Page root)
        {
            root.yigin = this;
            sayfalar.Add(root);
        }

        /// <summary>
        /// The empty body drops the title in this stub, whereas Xamarin.Forms stores it as the
        /// page's back-button title.
        /// </summary>
        public static void SetBackButtonTitle(Page page, string title) { }

        public Task PushAsync(Page page)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                page.yigin = this;
                sayfalar.Add(page);
                page.SendAppearing();
            });
            // When the device loop is set up, this task is already complete while the push still
            // waits in the queue, unlike Xamarin.Forms, whose task completes once the page has
            // been pushed.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var sonuc = new TaskCompletionSource<Page>();
            Device.BeginInvokeOnMainThread(() =>
            {
                Page ust = null;
                if (sayfalar.Count > 1)
                {
                    ust = sayfalar[sayfalar.Count - 1];
                    sayfalar.Remove(ust);
                    sayfalar.Last().SendAppearing();
                }
                sonuc.SetResult(ust);
            });
            return sonuc.Task;
        }

        public Task PopToRootAsync()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (sayfalar.Count < 2) return;
                sayfalar.RemoveRange(1, sayfalar.Count - 1);
                sayfalar[0].SendAppearing();
            });
            return Task.CompletedTask;
        }
    }

    public class Application
    {
        public Page MainPage { get; set; }
    }

    public static class Device
    {
        // Cihazın ana döngüsü ve iş parçacığı; kurulmadıysa iş hemen yapılır.
        internal static Action<Action> anadongu;
        internal static Thread anaiplik;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (anadongu != null) anadongu(action);
            else action();
        }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Func<object>> kayitlar = new Dictionary<Type, Func<object>>();
        static readonly Dictionary<Type, object> ornekler = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T, new()
        {
            lock (kayitlar)
            {
                kayitlar[typeof(T)] = () => new TImpl();
                ornekler.Remove(typeof(T));
            }
        }

        public static T Get<T>() where T : class
        {
            lock (kayitlar)
            {
                if (!ornekler.TryGetValue(typeof(T), out var ornek))
                    ornekler[typeof(T)] = ornek = kayitlar[typeof(T)]();
                return (T)ornek;
            }
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) where T : Element
        {
            return (T)Xaml.Extensions.Bul(element, name);
        }
    }
}
