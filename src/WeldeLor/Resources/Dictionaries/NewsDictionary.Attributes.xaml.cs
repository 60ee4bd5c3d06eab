using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlFilePath("Resources\\Dictionaries\\NewsDictionary.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public partial class NewsDictionary : global::Xamarin.Forms.ResourceDictionary
    {
    }
}
