/*
 * Defines a Grid-based playlist item view whose layout comes from compiled XAML loaded in the
 * constructor. It exposes three bindable properties typed as object, for a parent binding context,
 * a parent element and a child element, which bindings can set or read. None has a change
 * callback, so setting one only stores the value.
 */
using Common.ViewModels.Playlist;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Playlists
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class PlaylistItemView : Grid
    {
        /// <summary>
        /// Reads and writes through the bindable property below, so a binding and this accessor
        /// share one stored value; any object, null included, is accepted.
        /// </summary>
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        /// <summary>
        /// No default value is passed, so the property reads null until something sets or binds it.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
                         BindableProperty.Create(nameof(ParentBindingContext),
                                                 typeof(object),
                                                 typeof(PlaylistItemView),
                                                 propertyChanged: null);

        public object ParentElement
        {
            get { return GetValue(ParentElementProperty); }
            set { SetValue(ParentElementProperty, value); }
        }

        public static BindableProperty ParentElementProperty =
                         BindableProperty.Create(nameof(ParentElement),
                                                 typeof(object),
                                                 typeof(PlaylistItemView),
                                                 propertyChanged: null);
        /// <summary>
        /// Same pattern as the two properties above, with no type check beyond object.
        /// </summary>
        public object ChildElement
        {
            get { return GetValue(ChildElementProperty); }
            set { SetValue(ChildElementProperty, value); }
        }

        public static BindableProperty ChildElementProperty =
                         BindableProperty.Create(nameof(ChildElement),
                                                 typeof(object),
                                                 typeof(PlaylistItemView),
                                                 propertyChanged: null);

        public PlaylistItemView()
        {
            // Builds the child elements from the XAML; elements named there are null until this
            // runs.
            InitializeComponent();
        }
    }
}
