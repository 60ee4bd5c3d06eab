/*
 * A resource dictionary compiled from XAML, kept whole by the linker, that loads its entries when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelStyles : ResourceDictionary
    {
        public LabelStyles()
        {
            // Loads the paired XAML's resources into this dictionary.
            InitializeComponent();
        }
    }
}
