/*
 * A ReactiveUI content view typed to PostContentViewModel, whose constructor only loads its
 * build-time compiled XAML layout.
 */
using WeldeLor.ViewModels.General;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class PostContentPage : ReactiveContentView<PostContentViewModel>
    {
        public PostContentPage()
        {
            // This creates the XAML-declared child elements, so it must run before any code
            // touches them.
            InitializeComponent();
        }
    }
}
