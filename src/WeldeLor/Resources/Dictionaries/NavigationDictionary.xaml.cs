/*
 * A resource dictionary whose entries come from its paired XAML, compiled ahead of time and kept
 * from linker trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationDictionary : ResourceDictionary
    {
        public NavigationDictionary()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
