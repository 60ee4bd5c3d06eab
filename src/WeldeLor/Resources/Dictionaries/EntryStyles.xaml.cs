/*
 * Code-behind for a XAML-compiled resource dictionary, filled from its XAML when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryStyles : ResourceDictionary
    {
        public EntryStyles()
        {
            // Loads the paired XAML's resources into this dictionary.
            InitializeComponent();
        }
    }
}
