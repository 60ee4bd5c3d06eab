/*
 * Theme resource dictionary whose entries come from its paired XAML, compiled ahead of time and
 * kept from linker trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Themes
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    [Preserve (AllMembers = true)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme ()
        {
            InitializeComponent ();
        }
    }
}
