using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Enumerators.User;
using WeldeLor.Validators;
using WeldeLor.ViewModels.Authentication;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public partial class RegistrationPage : ReactiveContentView<RegistrationPageViewModel>
    {
    }
}
