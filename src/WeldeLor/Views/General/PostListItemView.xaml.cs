namespace WeldeLor.Views.General
{
    using System.Windows.Input;
    using Common.ViewModels.General;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Post list item view.
    /// </summary>
    /// <seealso cref="Grid" />
    /// <seealso cref="Xamarin.Forms.IStyleElement" />
    /// <seealso cref="Xamarin.Forms.IElementConfiguration" />
    /// <seealso cref="Xamarin.Forms.IElementConfiguration{T}" />
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostListItemView
    {
        #region Bindable Properties

        /// <summary>
        /// The parent binding context property.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The parent element property.
        /// </summary>
        public static BindableProperty ParentElementProperty = BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The child element property.
        /// </summary>
        public static BindableProperty ChildElementProperty = BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The can user bookmark property.
        /// </summary>
        public static BindableProperty CanUserBookmarkProperty = BindableProperty.Create(nameof(CanUserBookmark), typeof(bool), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The is bookmarked property.
        /// </summary>
        public static BindableProperty IsBookmarkedProperty = BindableProperty.Create(nameof(IsBookmarked), typeof(bool), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The bookmark command property.
        /// </summary>
        public static BindableProperty BookmarkCommandProperty = BindableProperty.Create(nameof(BookmarkCommand), typeof(ICommand), typeof(PostListItemView), null, BindingMode.OneWay);

        /// <summary>
        /// The bookmark command parameter property.
        /// </summary>
        public static BindableProperty BookmarkCommandParameterProperty = BindableProperty.Create(nameof(BookmarkCommandParameter), typeof(object), typeof(PostListItemView), null, BindingMode.OneWay);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether [can user bookmark].
        /// </summary>
        /// <value><c>true</c> if [can user bookmark]; otherwise, <c>false</c>.</value>
        public bool CanUserBookmark
        {
            get
            {
                // Unboxing to bool relies on the property holding a bool; the registration passes
                // null as the default, which Xamarin.Forms replaces with false for a value type,
                // so an unset property reads false.
                return (bool)this.GetValue(CanUserBookmarkProperty);
            }
            set
            {
                // Bound to the bookmark button's IsVisible, so false hides the button completely.
                // The button also stays hidden until the hosting list sets this.
                this.SetValue(CanUserBookmarkProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PostListItemView"/> is bookmarked.
        /// </summary>
        /// <value><c>true</c> if bookmarked; otherwise, <c>false</c>.</value>
        public bool IsBookmarked
        {
            get
            {
                // Same rule as CanUserBookmark: it reads false until the hosting list assigns a
                // value, so the button shows the unbookmarked text.
                return (bool)this.GetValue(IsBookmarkedProperty);
            }
            set
            {
                // Only changes the button text, through the string converter with parameter 0. The
                // list must flip this itself after the bookmark command runs; tapping the button
                // does not.
                this.SetValue(IsBookmarkedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bookmark command.
        /// </summary>
        /// <value>The bookmark command.</value>
        public ICommand BookmarkCommand
        {
            get
            {
                // Null when the list sets nothing; the button's behavior then has no command to
                // run.
                return (ICommand)this.GetValue(BookmarkCommandProperty);
            }
            set
            {
                // The button does not receive this command directly. It goes to
                // ItemTemplateButtonBehavior together with ParentElement and ChildElement, so set
                // those three together.
                this.SetValue(BookmarkCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bookmark command parameter.
        /// </summary>
        /// <value>The bookmark command parameter.</value>
        public object BookmarkCommandParameter
        {
            get
            {
                // Passed as the button's CommandParameter. It is separate from the row tap, which
                // always sends the row's own view model.
                return this.GetValue(BookmarkCommandParameterProperty);
            }
            set
            {
                this.SetValue(BookmarkCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the parent binding context.
        /// </summary>
        /// <value>The parent binding context.</value>
        public object ParentBindingContext
        {
            get
            {
                // The row tap binds to ItemSelectedCommand on this object. If it is null or lacks
                // that command, tapping the row does nothing.
                return this.GetValue(ParentBindingContextProperty);
            }
            set
            {
                this.SetValue(ParentBindingContextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the parent element.
        /// </summary>
        /// <value>The parent element.</value>
        public object ParentElement
        {
            get
            {
                return this.GetValue(ParentElementProperty);
            }
            set
            {
                this.SetValue(ParentElementProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the child element.
        /// </summary>
        /// <value>The child element.</value>
        public object ChildElement
        {
            get
            {
                return this.GetValue(ChildElementProperty);
            }
            set
            {
                this.SetValue(ChildElementProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PostListItemView"/> class.
        /// </summary>
        public PostListItemView()
        {
            // All inner bindings reference this view by name rather than going through
            // BindingContext. Properties set before or after this call still update the XAML,
            // because bindable properties raise change notifications.
            this.InitializeComponent();
        }

        #endregion
    }
}
