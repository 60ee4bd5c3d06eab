/*
 * Code-behind for a XAML view whose markup is compiled at build time and whose members are kept
 * from linker trimming.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Podcasts
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastAlbumPage
    {
        public PodcastAlbumPage()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
