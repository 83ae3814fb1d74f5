using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evtavio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class ReportPage : ContentPage
    {
        public ReportPage(string url)
        {
            InitializeComponent();
            ReportView.Source = url;
        }
    }
}
