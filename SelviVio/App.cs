/*
 * Gives the app a navigation stack whose first page is a new MainPage.
 */
using Xamarin.Forms;

namespace SelviVio
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
