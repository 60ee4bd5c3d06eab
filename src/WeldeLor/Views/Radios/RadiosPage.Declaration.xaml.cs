using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive;
using WeldeLor.ViewModels.Radios;
using Sharpnado.Tabs;
using Common.ViewModels.General;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI.XamForms;
using Syncfusion.Buttons.XForms;

namespace WeldeLor.Views.Radios
{
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
    }
}
