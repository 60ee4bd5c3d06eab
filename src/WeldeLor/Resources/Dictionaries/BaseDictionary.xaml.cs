/*
 * Resource dictionary whose entries come from its paired XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class BaseDictionary : ResourceDictionary
    {
        public BaseDictionary()
        {
            // Adds the entries declared in the markup.
            InitializeComponent();
        }
    }
}
