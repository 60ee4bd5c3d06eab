using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonStyles : ResourceDictionary
    {
        /// <summary>
        /// Loads the SfButton styles from the XAML; lookups by key fail before this runs.
        /// </summary>
        public ButtonStyles()
        {
            InitializeComponent();
        }
    }
}
