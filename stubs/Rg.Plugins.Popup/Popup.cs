// Stand-in for the Rg.Plugins.Popup package: a PopupPage, and the INavigation extensions that
// push and pop it on one popup stack above the app's pages.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        // The open popups, the last one on top.
        public static List<PopupPage> PopupStack { get; } = new List<PopupPage>();

        public static Task PushPopupAsync(this INavigation navigation, PopupPage page)
        {
            PopupStack.Add(page);
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation navigation)
        {
            PopupStack.RemoveAt(PopupStack.Count - 1);
            return Task.CompletedTask;
        }
    }
}
