/*
 * Displays one image whose URI source is passed in when the page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelviVio.listeler
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class resimsayfa : ContentPage
	{
		public resimsayfa(Xamarin.Forms.UriImageSource _resimyol)
		{
			InitializeComponent();
            // resim is only created by InitializeComponent, so it must run first.
            resim.Source = _resimyol;
		}
	}
}
