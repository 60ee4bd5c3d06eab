/*
 * Constructs the poll view, a ReactiveUI content view typed to PollPageViewModel, whose layout
 * comes from compiled XAML.
 */
using WeldeLor.ViewModels.Base;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI.XamForms;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Poll
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ReactiveContentView<PollPageViewModel>
    {
        public PollPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }
    }
}
