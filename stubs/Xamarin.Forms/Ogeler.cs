// Xamarin.Forms yerine geçen düz stand-in: görünümler. Projenin kodunun, XAML'inin, örnek host'un ve
// testlerin kullandığı üyeler; metinleri, değerleri, görünürlüğü, seçimi, olayları ve bağlamaları tutar, çizmez.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class Binding
    {
        public string Path { get; set; }
        public string StringFormat { get; set; }

        internal object Deger(object baglam)
        {
            object deger = baglam;
            if (!string.IsNullOrEmpty(Path) && Path != ".")
                foreach (var parca in Path.Split('.'))
                    deger = deger?.GetType().GetProperty(parca)?.GetValue(deger);
            return StringFormat == null ? deger : string.Format(StringFormat, deger);
        }
    }

    public class Element
    {
        internal string ad;
        internal readonly List<KeyValuePair<PropertyInfo, Binding>> baglamalar = new List<KeyValuePair<PropertyInfo, Binding>>();
        object kendi, miras;
        bool kendiVar;

        public object BindingContext
        {
            get { return kendiVar ? kendi : miras; }
            set { kendi = value; kendiVar = true; Yay(); }
        }

        internal virtual IEnumerable<Element> Cocuklar => Enumerable.Empty<Element>();

        internal void Bagla(Element cocuk)
        {
            if (cocuk == null) return;
            cocuk.miras = BindingContext;
            if (!cocuk.kendiVar) cocuk.Yay();
        }

        internal void Yay()
        {
            foreach (var b in baglamalar)
                Ata(b.Key, b.Value.Deger(BindingContext));
            foreach (var c in Cocuklar.ToList())
                Bagla(c);
        }

        internal void Ata(PropertyInfo ozellik, object deger)
        {
            if (deger is string metin && ozellik.PropertyType != typeof(string))
                deger = Xaml.Extensions.Cevir(metin, ozellik.PropertyType);
            else if (deger != null && !ozellik.PropertyType.IsInstanceOfType(deger))
                deger = ozellik.PropertyType == typeof(string) ? deger.ToString() : Convert.ChangeType(deger, ozellik.PropertyType);
            ozellik.SetValue(this, deger);
        }

        // Entry.Text gibi iki yönlü bağlamada, yazılanı kaynağa geri yazar.
        internal void GeriYaz(string ozellikadi, string metin)
        {
            foreach (var b in baglamalar.Where(x => x.Key.Name == ozellikadi))
            {
                var kaynak = BindingContext?.GetType().GetProperty(b.Value.Path ?? "");
                if (kaynak == null || !kaynak.CanWrite) continue;
                try { kaynak.SetValue(BindingContext, Convert.ChangeType(metin, kaynak.PropertyType)); }
                catch (FormatException) { }
            }
        }
    }

    class ElementListesi<T> : ObservableCollection<T> where T : Element
    {
        readonly Element sahip;
        internal ElementListesi(Element sahip) { this.sahip = sahip; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            sahip.Bagla(item);
        }
    }

    public class VisualElement : Element
    {
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Always returns true without moving any focus, unlike Xamarin.Forms, where the result
        /// tells whether the element actually received focus.
        /// </summary>
        public bool Focus() { return true; }
    }

    public class View : VisualElement { }

    [ContentProperty("Children")]
    public class Layout : View
    {
        public Layout() { Children = new ElementListesi<View>(this); }
        public IList<View> Children { get; }
        internal override IEnumerable<Element> Cocuklar => Children;
    }

    public class StackLayout : Layout { }

    public class Grid : Layout { }

    [ContentProperty("Content")]
    public class ScrollView : View
    {
        View icerik;
        public View Content { get { return icerik; } set { icerik = value; Bagla(value); } }
        internal override IEnumerable<Element> Cocuklar => icerik == null ? Enumerable.Empty<Element>() : new Element[] { icerik };
    }

    public class Label : View
    {
        FormattedString bicimli;
        public string Text { get; set; }
        public FormattedString FormattedText { get { return bicimli; } set { bicimli = value; Bagla(value); } }
        internal override IEnumerable<Element> Cocuklar => bicimli == null ? Enumerable.Empty<Element>() : new Element[] { bicimli };
    }

    [ContentProperty("Spans")]
    public class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementListesi<Span>(this); }
        public IList<Span> Spans { get; }
        internal override IEnumerable<Element> Cocuklar => Spans;
        public override string ToString() { return string.Concat(Spans.Select(s => s.Text)); }
    }

    public class Span : Element
    {
        public string Text { get; set; }
    }

    public class Entry : View
    {
        public string Text { get; set; }
        public Keyboard Keyboard { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsPassword { get; set; }
        public event EventHandler Completed;
        internal void SendCompleted() { Completed?.Invoke(this, EventArgs.Empty); }
    }

    public class Editor : View
    {
        public string Text { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler Clicked;
        internal void SendClicked() { Clicked?.Invoke(this, EventArgs.Empty); }
    }

    public class Picker : View
    {
        int secili = -1;

        public Picker()
        {
            var liste = new ObservableCollection<string>();
            liste.CollectionChanged += (s, e) => SelectedIndex = secili;
            Items = liste;
        }

        public IList<string> Items { get; }
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return secili; }
            set
            {
                int yeni = Math.Max(-1, Math.Min(value, Items.Count - 1));
                if (yeni == secili) return;
                secili = yeni;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Read-only here and computed from SelectedIndex, while in Xamarin.Forms SelectedItem can
        /// also be set to choose an item.
        /// </summary>
        public object SelectedItem => secili < 0 ? null : Items[secili];
    }

    public class DatePicker : View
    {
        public DateTime Date { get; set; } = DateTime.Today;
    }

    public class Switch : View
    {
        public bool IsToggled { get; set; }
    }

    public class CheckBox : View
    {
        public bool IsChecked { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class BoxView : View { }

    public class MenuItem : Element
    {
        public string Text { get; set; }
        public event EventHandler Clicked;
        internal void SendClicked() { Clicked?.Invoke(this, EventArgs.Empty); }
    }

    public class ToolbarItem : MenuItem { }

    [ContentProperty("View")]
    public class ViewCell : Element
    {
        View gorunum;
        public ViewCell() { ContextActions = new ElementListesi<MenuItem>(this); }
        public View View { get { return gorunum; } set { gorunum = value; Bagla(value); } }
        public IList<MenuItem> ContextActions { get; }
        internal override IEnumerable<Element> Cocuklar => ContextActions.Cast<Element>().Concat(gorunum == null ? new Element[0] : new Element[] { gorunum });
    }

    public class DataTemplate
    {
        readonly Func<object> yap;
        public DataTemplate(Func<object> loadTemplate) { yap = loadTemplate; }
        public object CreateContent() { return yap(); }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }
        public object SelectedItem { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Item has no setter and no constructor fills it, so it is always null here; Xamarin.Forms
        /// sets it through its (group, item) constructor.
        /// </summary>
        public object Item { get; }
    }

    public class ListView : View
    {
        IEnumerable kaynak;
        object secili;
        List<ViewCell> hucreler;

        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public IEnumerable ItemsSource
        {
            get { return kaynak; }
            set
            {
                if (kaynak is INotifyCollectionChanged eski) eski.CollectionChanged -= Degisti;
                kaynak = value;
                if (kaynak is INotifyCollectionChanged yeni) yeni.CollectionChanged += Degisti;
                hucreler = null;
            }
        }

        void Degisti(object sender, NotifyCollectionChangedEventArgs e) { hucreler = null; }

        public object SelectedItem
        {
            get { return secili; }
            set
            {
                if (Equals(secili, value)) return;
                secili = value;
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        // Her satır için şablondan kurulan hücre; şablon yoksa satır öğenin kendisini gösterir.
        internal List<ViewCell> Hucreler
        {
            get
            {
                if (hucreler == null)
                {
                    hucreler = new List<ViewCell>();
                    foreach (var oge in kaynak ?? new object[0])
                    {
                        var hucre = ItemTemplate?.CreateContent() as ViewCell
                            ?? new ViewCell { View = new Label { Text = oge?.ToString() } };
                        Bagla(hucre);
                        hucre.BindingContext = oge;
                        hucreler.Add(hucre);
                    }
                }
                return hucreler;
            }
        }

        internal override IEnumerable<Element> Cocuklar => Enumerable.Empty<Element>();
    }

    /// <summary>
    /// Holds only a name, so ToString returns that name, or an empty string for a default Color.
    /// Xamarin.Forms colors carry RGBA components, and their ToString prints those values.
    /// </summary>
    public struct Color
    {
        internal string ad;
        public static Color Orange => new Color { ad = "Orange" };
        public override string ToString() { return ad ?? ""; }
    }

    public enum KeyboardFlags { None = 0 }

    public class Keyboard
    {
        public static Keyboard Plain { get; } = new Keyboard();
        public static Keyboard Numeric { get; } = new Keyboard();
        public static Keyboard Telephone { get; } = new Keyboard();
        public static Keyboard Email { get; } = new Keyboard();
        public static Keyboard Url { get; } = new Keyboard();
        /// <summary>
        /// The flags are ignored and a plain keyboard comes back, unlike Xamarin.Forms, which
        /// builds a custom keyboard carrying them.
        /// </summary>
        public static Keyboard Create(KeyboardFlags flags) { return new Keyboard(); }
    }

    public abstract class ImageSource
    {
        /// <summary>
        /// Every string becomes a FileImageSource here, while Xamarin.Forms turns an absolute URI
        /// that is not a file URI, such as an http address, into a UriImageSource.
        /// </summary>
        public static implicit operator ImageSource(string dosya) { return new FileImageSource { File = dosya }; }
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() { return File; }
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public bool CachingEnabled { get; set; }
        public TimeSpan CacheValidity { get; set; }
        public override string ToString() { return Uri?.ToString(); }
    }
}
