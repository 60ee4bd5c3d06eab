/*
 * Code-behind for a XAML-defined AbsoluteLayout whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingIndicator : AbsoluteLayout
    {
        public LoadingIndicator ()
        {
            // Builds the children declared in XAML; skipping this leaves the layout empty.
            InitializeComponent();
        }
    }
}
