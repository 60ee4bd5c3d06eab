using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive;
using WeldeLor.ViewModels.Radios;
using Common.Services.Radios;
using WeldeLor.Utils.Converters;
using Sharpnado.Tabs;
using WeldeLor.ResX;
using Common.ViewModels.General;
using Common.ViewModels.Base;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI.XamForms;
using Common.Utils.Enums.General;
using Common.Utils.Enums.Internal;
using Common.ViewModels.Public.Factories;
using Syncfusion.Buttons.XForms;
using WeldeLor.Utils.FontAwesome;
using Common.Services.APIHandling;
using Common.Utils.Enums.APIService;
using WeldeLor.Utils.Enum;
using WeldeLor.ViewModels.Favourites;

namespace WeldeLor.Views.Radios
{
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
    }
}
