using System.Linq;
using FFImageLoading.Forms;
using FormsPlatform;
using Evtavio.Views;
using Xamarin.Forms;
using Xunit;

namespace Evtavio.Tests
{
    public class DetailTests : HostTest
    {
        static string Uploads => Site.Url + "/wp-content/uploads/2026/03/";

        static string Texts(Page page) => string.Join("|", Program.Visible(page).Select(e => (e as Label)?.Text ?? (e as Button)?.Text).Where(t => t != null));

        static string WebAddress() => ((UrlWebViewSource)Program.Visible(Program.Shown).OfType<WebView>().Single().Source).Url;

        [Fact]
        public void PageShowsThePostWithOnlyItsLinksAndSections()
        {
            Assert.Equal("MV Northern Star|IMO Number:|9321483|Date of inspection:|14/03/2026|Port of inspection:|Rotterdam|View report|Download report|Photographs (by category)|Deck|Engine room|Documents", Texts(Open(0)));
            Assert.Equal("MV Baltic Trader|IMO Number:|9187342|Date of inspection:|30/01/2026|Port of inspection:|Gdansk|Photographs (by category)", Texts(Open(1)));
        }

        [Theory]
        [InlineData("Phone", 2, 3)]
        [InlineData("Tablet", 4, 2)]
        public void SectionButtonTogglesItsOwnGrid(string idiom, int columns, int rows)
        {
            var layout = Open(0, "Android", idiom).FindByName<StackLayout>("ImageLayout");
            Assert.Equal(6, layout.Children.Count);
            var deck = (Grid)layout.Children[1];
            Program.Do("press Deck");
            Assert.Equal((true, false, columns, rows, 5), (deck.IsVisible, layout.Children[3].IsVisible, deck.ColumnDefinitions.Count, deck.RowDefinitions.Count, deck.Children.Count));
            Program.Do("press Deck");
            Assert.False(deck.IsVisible);
        }

        [Fact]
        public void ViewReportShowsTheLinkOrUnavailable()
        {
            Open(0);
            Program.Do("press View report");
            Assert.Equal(Uploads + "northern-star-report.pdf", WebAddress());
            Open(1).FindByName<Button>("ReportButton").SendClicked();
            Wait(() => Output.Contains("alert: Unavailable"));
        }

        [Fact]
        public void PhotoTapOpensItUntilTapped()
        {
            Open(0);
            Program.Do("press Engine room");
            Program.Do("tap 1");
            var photo = Program.Visible(Assert.IsType<ImagePopup>(Program.Shown)).OfType<CachedImage>().Single();
            Assert.Equal(Uploads + "engine-2.png", ((UriImageSource)photo.Source).Uri.ToString());
            Program.Do("tap 0");
            Assert.IsType<ItemDetailPage>(Program.Shown);
        }

        [Theory]
        [InlineData("Android")]
        [InlineData("iOS")]
        public void DocumentButtonOpensTheDocument(string platform)
        {
            Open(0, platform);
            Program.Do("press Documents");
            Program.Do("press crew-list.docx");
            if (platform == "iOS")
                Assert.Equal(Uploads + "crew-list.docx", WebAddress());
            else
                Assert.Contains("open: " + Uploads + "crew-list.docx", Output);
        }
    }
}
