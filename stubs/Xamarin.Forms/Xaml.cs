// Xamarin.Forms.Xaml yerine geçen düz stand-in: derlemeye gömülü XAML'i çalışırken sayfaya yükler.
// Bilinmeyen öğe, özellik ya da olay işleyicisi yüklemeyi düşürür; yalnız görünüşe ait nitelikler atlanır.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip, Compile }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is discarded and XAML is always parsed at run time by LoadFromXaml; in
        /// Xamarin.Forms, Compile has the build compile the XAML instead.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2009/xaml";

        static readonly HashSet<string> gorunus = new HashSet<string> {
            "BackgroundColor", "TextColor", "HeightRequest", "WidthRequest", "HorizontalOptions", "VerticalOptions",
            "Padding", "Margin", "FontSize", "FontAttributes", "Aspect", "HasUnevenRows", "RowHeight", "Orientation",
            "HorizontalTextAlignment", "IsDestructive", "Order", "IconImageSource", "Height", "Format", "TextTransform",
            "MaxLength", "RowDefinitions", "ColumnDefinitions" };

        // Sayfaların ad kapsamları; sayfa bırakılınca kapsamı da gider.
        static readonly ConditionalWeakTable<Element, Dictionary<string, Element>> adlar = new ConditionalWeakTable<Element, Dictionary<string, Element>>();
        // Gömülü XAML'ler, x:Class'larına göre; bir derlemenin hepsi ilk sayfada bir kez okunur.
        static readonly Dictionary<string, XElement> xamller = new Dictionary<string, XElement>();
        static readonly HashSet<Assembly> okunanlar = new HashSet<Assembly>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : Element
        {
            XElement kok;
            lock (xamller)
            {
                if (okunanlar.Add(callingType.Assembly))
                    foreach (var kaynak in callingType.Assembly.GetManifestResourceNames().Where(k => k.EndsWith(".xaml")))
                        using (var akis = callingType.Assembly.GetManifestResourceStream(kaynak))
                        {
                            var belge = XElement.Load(akis);
                            xamller[(string)belge.Attribute(x + "Class")] = belge;
                        }
                if (!xamller.TryGetValue(callingType.FullName, out kok)) throw new XamlParseException("XAML bulunamadı: " + callingType.FullName);
            }
            adlar.Add(view, new Dictionary<string, Element>());
            Doldur(view, view, kok, false);
            return view;
        }

        internal static Element Bul(Element kok, string ad)
        {
            return adlar.TryGetValue(kok, out var kapsam) && kapsam.TryGetValue(ad, out var e) ? e : null;
        }

        static object Olustur(Element kok, XElement e, bool sablon)
        {
            if (e.Name == x + "String") return e.Value;
            // Only element names that are classes in the Xamarin.Forms namespace of this assembly
            // resolve, whereas Xamarin.Forms also resolves types from clr-namespace xmlns
            // declarations.
            var tur = typeof(Element).Assembly.GetType("Xamarin.Forms." + e.Name.LocalName)
                ?? throw new XamlParseException("bilinmeyen öğe: " + e.Name.LocalName);
            var nesne = Activator.CreateInstance(tur);
            Doldur(kok, nesne, e, sablon);
            return nesne;
        }

        static void Doldur(Element kok, object nesne, XElement e, bool sablon)
        {
            var tur = nesne.GetType();
            foreach (var a in e.Attributes())
            {
                string ad = a.Name.LocalName;
                // Dotted attributes, such as attached properties like Grid.Row, are skipped
                // silently here, whereas Xamarin.Forms applies them.
                if (a.IsNamespaceDeclaration || ad.Contains(".")) continue;
                if (a.Name == x + "Name")
                {
                    ((Element)nesne).ad = a.Value;
                    if (!sablon && adlar.TryGetValue(kok, out var kapsam)) kapsam[a.Value] = (Element)nesne;
                    continue;
                }
                if (a.Name.Namespace != XNamespace.None || gorunus.Contains(ad)) continue;
                var olay = tur.GetEvent(ad);
                var ozellik = tur.GetProperty(ad);
                if (olay != null)
                {
                    var yontem = kok.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new XamlParseException("olay işleyicisi yok: " + a.Value);
                    olay.AddEventHandler(nesne, Delegate.CreateDelegate(olay.EventHandlerType, kok, yontem));
                }
                else if (ozellik != null && a.Value.StartsWith("{Binding"))
                    ((Element)nesne).baglamalar.Add(new KeyValuePair<PropertyInfo, Binding>(ozellik, Baglama(a.Value)));
                else if (ozellik != null && ozellik.CanWrite)
                    ozellik.SetValue(nesne, Cevir(a.Value, ozellik.PropertyType));
                else
                    throw new XamlParseException("bilinmeyen özellik: " + tur.Name + "." + ad);
            }
            foreach (var c in e.Elements())
            {
                string ad = c.Name.LocalName;
                if (ad.Contains("."))
                {
                    ad = ad.Substring(ad.IndexOf('.') + 1);
                    if (!gorunus.Contains(ad)) Koy(kok, nesne, ad, c.Elements(), sablon);
                }
                else
                {
                    var icerik = tur.GetCustomAttributes(typeof(ContentPropertyAttribute), true).Cast<ContentPropertyAttribute>().FirstOrDefault()
                        ?? throw new XamlParseException(tur.Name + " içine öğe konamaz");
                    Koy(kok, nesne, icerik.Name, new[] { c }, sablon);
                }
            }
        }

        static void Koy(Element kok, object nesne, string ad, IEnumerable<XElement> ogeler, bool sablon)
        {
            var ozellik = nesne.GetType().GetProperty(ad) ?? throw new XamlParseException("bilinmeyen özellik: " + nesne.GetType().Name + "." + ad);
            if (ozellik.PropertyType == typeof(DataTemplate))
            {
                var sablonoge = ogeler.Single().Elements().Single();
                ozellik.SetValue(nesne, new DataTemplate(() => Olustur(kok, sablonoge, true)));
            }
            else if (!ozellik.CanWrite && ozellik.GetValue(nesne) is IList liste)
                foreach (var o in ogeler) liste.Add(Olustur(kok, o, sablon));
            else
                ozellik.SetValue(nesne, Olustur(kok, ogeler.Single(), sablon));
        }

        /// <summary>
        /// Only a bare path, Path= and StringFormat= are understood; any other option, such as Mode
        /// or Converter, throws here although Xamarin.Forms accepts it.
        /// </summary>
        static Binding Baglama(string metin)
        {
            var b = new Binding();
            string ic = metin.Substring("{Binding".Length, metin.Length - "{Binding".Length - 1).Trim();
            var parcalar = new List<string>();
            int tirnak = 0, bas = 0;
            for (int i = 0; i <= ic.Length; i++)
            {
                if (i < ic.Length && ic[i] == '\'') tirnak ^= 1;
                if (i == ic.Length || (ic[i] == ',' && tirnak == 0)) { parcalar.Add(ic.Substring(bas, i - bas).Trim()); bas = i + 1; }
            }
            foreach (var p in parcalar.Where(p => p != ""))
            {
                int esit = p.IndexOf('=');
                if (esit < 0) b.Path = p;
                else if (p.StartsWith("StringFormat")) b.StringFormat = p.Substring(esit + 1).Trim().Trim('\'');
                else if (p.StartsWith("Path")) b.Path = p.Substring(esit + 1).Trim();
                else throw new XamlParseException("bilinmeyen bağlama: " + metin);
            }
            return b;
        }

        internal static object Cevir(string deger, Type tur)
        {
            if (tur == typeof(string) || tur == typeof(object)) return deger;
            if (tur == typeof(bool)) return bool.Parse(deger);
            if (tur.IsEnum) return Enum.Parse(tur, deger);
            if (tur == typeof(Keyboard)) return typeof(Keyboard).GetProperty(deger).GetValue(null);
            if (tur == typeof(ImageSource)) return (ImageSource)deger;
            return Convert.ChangeType(deger, tur, CultureInfo.InvariantCulture);
        }
    }
}
