/*
 * A XAML-compiled content view whose constructor builds its markup-defined layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailEntry : ContentView
    {
        public EmailEntry()
        {
            InitializeComponent();
        }
    }
}
