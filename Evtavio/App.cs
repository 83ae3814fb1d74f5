using Xamarin.Forms;
using Evtavio.Views;

namespace Evtavio
{
    public class App : Application
    {
        public static new App Current => (App)Application.Current;

        public App()
        {
            MainPage = new LoginPage();
        }

        // Called by LoginPage once the site has accepted the user.
        public void LoggedIn()
        {
            MainPage = new MainPage();
        }
    }
}
