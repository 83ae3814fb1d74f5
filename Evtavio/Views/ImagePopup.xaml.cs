using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Evtavio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopup : PopupPage
    {
        public ImagePopup(string url)
        {
            InitializeComponent();
            PhotoImage.Source = url;
        }

        async void OnImageTapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
