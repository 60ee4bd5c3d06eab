/*
 * Gives PostPage a parameterless constructor that only loads the page's XAML layout.
 */
using WeldeLor.ViewModels.General;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    public partial class PostPage
    {
        public PostPage()
        {
            // Elements named in the XAML stay null until this runs.
            InitializeComponent();
        }
    }
}
