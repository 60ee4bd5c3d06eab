/*
 * Code-behind that builds a XAML resource dictionary, with its markup compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class GradientViewStyles : global::Xamarin.Forms.ResourceDictionary {
        
        public GradientViewStyles() {
            // Fills the dictionary from its XAML; skipping this call leaves it holding no
            // resources.
            this.InitializeComponent();
        }
    }
}
