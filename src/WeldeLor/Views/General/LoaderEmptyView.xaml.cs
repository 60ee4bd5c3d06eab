/*
 * Content view that exposes a bindable RefreshCommand for a parent binding to supply, and loads
 * its compiled XAML layout when constructed.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class LoaderEmptyView : ContentView
    {
        #region Properties
        public ICommand RefreshCommand
        {
            // Reads from the bindable property store, so values set by bindings and by code are
            // the same value.
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }
        #endregion



        #region BindableProperties
        /// <summary>
        /// With no default given, RefreshCommand stays null until a binding or the setter assigns a
        /// command.
        /// </summary>
        public static BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(FavoritesButton), default);
        #endregion



        #region Constructor
        public LoaderEmptyView() => InitializeComponent();
        #endregion
    }
}
