// Stand-in for the FFImageLoading.Forms package: CachedImage shows its Source as a plain Image does.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
