/*
 * Code-behind for a XAML-compiled settings view bound to SettingsPageViewModel through ReactiveUI,
 * with all members kept from linker stripping.
 */
using WeldeLor.ViewModels.Settings;
using ReactiveUI.XamForms;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Settings
{
    /// <summary>
    /// Page for the user settings.
    /// </summary>
    [SuppressMessage("Globalization", "CA1304:Specify CultureInfo", Justification = "Generated.")]
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ReactiveContentView<SettingsPageViewModel>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPage()
        {
            // Builds the controls declared in the paired XAML; named elements are null until this
            // runs.
            this.InitializeComponent();
        }
    }
}
