/*
 * Code-behind for a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class FontIcons : global::Xamarin.Forms.ResourceDictionary {
        
        public FontIcons() {
            // Loads the resources defined in the XAML; without this call the dictionary stays
            // empty.
            this.InitializeComponent();
        }
    }
}
