/*
 * A resource dictionary whose entries come from its paired XAML, compiled at build time and kept
 * from linker trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Resources.Dictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class BorderStyles : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the XAML entries into this dictionary; without it the
        /// dictionary stays empty.
        /// </summary>
        public BorderStyles() { InitializeComponent(); }
    }
}
