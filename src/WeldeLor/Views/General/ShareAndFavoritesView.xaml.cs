/*
 * Provides a Xamarin.Forms content view that carries share and favorite state as bindable
 * properties, so a page's view model can drive it through data binding. The view holds no logic of
 * its own: each CLR property only reads or writes its BindableProperty through GetValue and
 * SetValue. The constructor loads the XAML that is compiled at build time. The Preserve attribute
 * keeps every member through linking, which the bindings rely on because they look the properties
 * up by name at runtime.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareAndFavoritesView : ContentView
    {
        /// <summary>
        /// Each property here is registered with BindingMode.TwoWay as its default. A binding that
        /// gives no Mode therefore writes values set on the view back to its source. IsFavorite
        /// starts as false.
        /// </summary>
        public static BindableProperty IsFavoriteProperty = BindableProperty.Create("IsFavorite",
            typeof(bool), typeof(ShareAndFavoritesView), false, BindingMode.TwoWay);

        public bool IsFavorite
        {
            get { return (bool)GetValue(IsFavoriteProperty); }
            set { SetValue(IsFavoriteProperty, value); }
        }
        /// <summary>
        /// This flag starts as false. It is stored in the same way as IsFavorite and is set
        /// independently of it.
        /// </summary>
        public static BindableProperty IsFavoriteOperationInProgressProperty = BindableProperty.Create("IsFavoriteOperationInProgress",
            typeof(bool), typeof(ShareAndFavoritesView), false, BindingMode.TwoWay);

        public bool IsFavoriteOperationInProgress
        {
            get { return (bool)GetValue(IsFavoriteOperationInProgressProperty); }
            set { SetValue(IsFavoriteOperationInProgressProperty, value); }
        }
        /// <summary>
        /// This is the only flag that defaults to true, so marking as a favorite stays enabled
        /// unless a binding or setter turns it off.
        /// </summary>
        public static BindableProperty CanMarkAsFavoriteProperty = BindableProperty.Create("CanMarkAsFavorite",
            typeof(bool), typeof(ShareAndFavoritesView), true, BindingMode.TwoWay);

        public bool CanMarkAsFavorite
        {
            get { return (bool)GetValue(CanMarkAsFavoriteProperty); }
            set { SetValue(CanMarkAsFavoriteProperty, value); }
        }
        /// <summary>
        /// Both commands default to null, and this class never calls them itself.
        /// </summary>
        public static BindableProperty ShareCommandProperty = BindableProperty.Create("ShareCommand",
            typeof(ICommand), typeof(ShareAndFavoritesView), null, BindingMode.TwoWay);

        public ICommand ShareCommand
        {
            get { return (ICommand)GetValue(ShareCommandProperty); }
            set { SetValue(ShareCommandProperty, value); }
        }
        public static BindableProperty FavoriteCommandProperty = BindableProperty.Create("FavoriteCommand",
            typeof(ICommand), typeof(ShareAndFavoritesView), null, BindingMode.TwoWay);

        public ICommand FavoriteCommand
        {
            get { return (ICommand)GetValue(FavoriteCommandProperty); }
            set { SetValue(FavoriteCommandProperty, value); }
        }
        /// <summary>
        /// The parameter is typed object, so any value can be passed along with FavoriteCommand.
        /// </summary>
        public static BindableProperty FavoriteCommandParameterProperty = BindableProperty.Create("FavoriteCommandParameter",
            typeof(object), typeof(FavoritesButton), null, BindingMode.TwoWay);

        public object FavoriteCommandParameter
        {
            get => GetValue(FavoriteCommandParameterProperty);
            set => SetValue(FavoriteCommandParameterProperty, value);
        }
        /// <summary>
        /// The add and remove texts both default to null until something supplies them.
        /// </summary>
        public static BindableProperty FavoriteAddTextProperty = BindableProperty.Create("FavoriteAddText",
            typeof(string), typeof(ShareAndFavoritesView), null, BindingMode.TwoWay);

        public string FavoriteAddText
        {
            get => (string)GetValue(FavoriteAddTextProperty);
            set => SetValue(FavoriteAddTextProperty, value);
        }
        public static BindableProperty FavoriteRemoveTextProperty = BindableProperty.Create("FavoriteRemoveText",
            typeof(string), typeof(ShareAndFavoritesView), null, BindingMode.TwoWay);

        public string FavoriteRemoveText
        {
            get => (string)GetValue(FavoriteRemoveTextProperty);
            set => SetValue(FavoriteRemoveTextProperty, value);
        }
        public static BindableProperty IsBookmarkProperty = BindableProperty.Create("IsBookmark",
            typeof(bool), typeof(ShareAndFavoritesView), false, BindingMode.TwoWay);

        public bool IsBookmark
        {
            get => (bool)GetValue(IsBookmarkProperty);
            set => SetValue(IsBookmarkProperty, value);
        }
        /// <summary>
        /// InitializeComponent must run before the XAML's elements exist.
        /// </summary>
        public ShareAndFavoritesView()
        {
            InitializeComponent();
        }
    }
}
