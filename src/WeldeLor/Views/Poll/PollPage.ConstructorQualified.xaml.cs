/*
 * Defines a reactive Xamarin.Forms content view typed to the favorites PollPageViewModel, whose
 * layout comes from compiled XAML loaded in the constructor.
 */
using System.Reactive;
using WeldeLor.Common.ViewModels.Poll;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Poll
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ReactiveContentView<WeldeLor.ViewModels.Favorites.PollPageViewModel>
    {
        public PollPage()
        {
            // Builds the XAML-defined children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
