/*
 * A Grid subclass whose layout is built from its compiled XAML and which exposes three
 * object-typed bindable properties, each null by default and bound one-way unless a binding says
 * otherwise.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Playlists
{
    #region Bindable Properties
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaylistItemAudioView : Grid
    {
        /// <summary>
        /// The registered name comes from nameof, so it always matches the wrapper property below,
        /// which Xamarin.Forms relies on to map markup and bindings onto this field.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(PlaylistItemAudioView),
            null, BindingMode.OneWay);

        public static BindableProperty ParentElementProperty =
            BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(PlaylistItemAudioView),
            null, BindingMode.OneWay);

        public static BindableProperty ChildElementProperty =
            BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(PlaylistItemAudioView),
            null, BindingMode.OneWay);

        /// <summary>
        /// Keep wrappers logic-free: XAML and bindings write through SetValue directly, bypassing
        /// this setter.
        /// </summary>
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public object ParentElement
        {
            get { return GetValue(ParentElementProperty); }
            set { SetValue(ParentElementProperty, value); }
        }

        public object ChildElement
        {
            get { return GetValue(ChildElementProperty); }
            set { SetValue(ChildElementProperty, value); }
        }

        public PlaylistItemAudioView()
        {
            // Creates the children declared in XAML; they are unavailable until this runs.
            InitializeComponent();
        }
    }
    #endregion
}
