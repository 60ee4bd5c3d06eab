/*
 * Code-behind for a compiled XAML content view that exposes a one-way bindable RefreshCommand,
 * letting a parent page supply an ICommand for the view's markup to bind to.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoaderErrorView : ContentView
    {
        public ICommand RefreshCommand
        {
            // Reads and writes go through the bindable property store instead of a field, so
            // bindings and direct assignments see the same value.
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        /// <summary>
        /// The default is null, so there is no command until one is bound or set.
        /// </summary>
        public static BindableProperty RefreshCommandProperty = BindableProperty.Create(
            nameof(RefreshCommand),
            typeof(ICommand),
            typeof(FavoritesButton),
            null,
            BindingMode.OneWay);

        public LoaderErrorView()
        {
            InitializeComponent();
        }
    }
}
