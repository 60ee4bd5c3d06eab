using WeldeLor.ViewModels;
using ReactiveUI.XamForms;

namespace WeldeLor.Views
{
    public partial class StartPage : ReactiveContentPage<StartPageViewModel>
    {
    }
}
