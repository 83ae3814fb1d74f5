/*
 * Checks that the list shows both posts in order and opens the one picked, and that the menu entry
 * returns from a post to the bare list.
 */
using System.Linq;
using FormsPlatform;
using Evtavio.Models;
using Evtavio.Views;
using Xamarin.Forms;
using Xunit;

namespace Evtavio.Tests
{
    public class ListTests : HostTest
    {
        [Fact]
        public void ListHoldsThePostsAndOpensThePickedOne()
        {
            Assert.Equal("MV Baltic Trader", Open(1).Title);
            // The picked post is pushed onto the detail NavigationPage, so the list stays
            // available as its root page.
            var list = ((NavigationPage)MainPage.Current.Detail).RootPage.FindByName<ListView>("ItemsListView");
            Assert.Equal(new[] { "MV Northern Star", "MV Baltic Trader" }, list.ItemsSource.Cast<Post>().Select(post => post.Title));
        }

        [Fact]
        public void MenuEntryReturnsToTheList()
        {
            Open(0);
            Program.Do("menu");
            Program.Do("press Inspections");
            Assert.IsType<ItemsPage>(Program.Shown);
            Assert.False(MainPage.Current.IsPresented);
            // One page left on the stack means the pushed detail page was removed.
            Assert.Single(MainPage.Current.Detail.Navigation.NavigationStack);
        }
    }
}
