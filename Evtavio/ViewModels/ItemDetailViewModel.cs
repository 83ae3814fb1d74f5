using Xamarin.Forms;
using Evtavio.Models;

namespace Evtavio.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        Post post;
        public Post Post
        {
            get { return post; }
            set { SetProperty(ref post, value); }
        }

        // Puts the post in Post before it returns, so that the page can read its fields next.
        public Command LoadItemCommand { get; set; }

        public ItemDetailViewModel(Post item)
        {
            Title = item.Title;
            LoadItemCommand = new Command(() => Post = item);
        }
    }
}
