/*
 * Defines a tab item whose icon and text label change colour with selection and whose text row can
 * be collapsed. Bindable properties hold the label, font, icon and colour settings. The
 * constructor loads the layout, raises a ready flag, then applies text visibility and colours
 * once. After that, the property-changed override re-runs those two updates when the matching
 * properties change. Colours depend on the inherited selection state, so both label and icon
 * follow IsSelected.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace WeldeLor.Views.General {
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CustomTabItem : global::Sharpnado.Tabs.TabItem {
        
        /// <summary>
        /// Stays false while InitializeComponent runs, so any property change raised during layout
        /// loading skips the update methods. It becomes true only after the layout exists.
        /// </summary>
        private readonly bool isInitialized;
        
        /// <summary>
        /// Each wrapper reads and writes its value through a BindableProperty declared at the end
        /// of the class, so bindings and styles can set it. Unset values come from that property's
        /// default.
        /// </summary>
        public string Label {
            get {
                return (string)(this.GetValue(LabelProperty));
            }
            set {
                this.SetValue(LabelProperty, value);
            }
        }
        
        public double LabelSize {
            get {
                return (double)(this.GetValue(LabelSizeProperty));
            }
            set {
                this.SetValue(LabelSizeProperty, value);
            }
        }
        
        public Xamarin.Forms.Color UnselectedLabelColor {
            get {
                return (Xamarin.Forms.Color)(this.GetValue(UnselectedLabelColorProperty));
            }
            set {
                this.SetValue(UnselectedLabelColorProperty, value);
            }
        }
        
        public Xamarin.Forms.Color SelectedIconAndTextColor {
            get {
                return (Xamarin.Forms.Color)(this.GetValue(SelectedIconAndTextColorProperty));
            }
            set {
                this.SetValue(SelectedIconAndTextColorProperty, value);
            }
        }
        
        public string FontFamily {
            get {
                return (string)(this.GetValue(FontFamilyProperty));
            }
            set {
                this.SetValue(FontFamilyProperty, value);
            }
        }
        
        public Xamarin.Forms.ImageSource IconImageSource {
            get {
                return (Xamarin.Forms.ImageSource)(this.GetValue(IconImageSourceProperty));
            }
            set {
                this.SetValue(IconImageSourceProperty, value);
            }
        }
        
        public double IconSize {
            get {
                return (double)(this.GetValue(IconSizeProperty));
            }
            set {
                this.SetValue(IconSizeProperty, value);
            }
        }
        
        public Xamarin.Forms.Color UnselectedIconColor {
            get {
                return (Xamarin.Forms.Color)(this.GetValue(UnselectedIconColorProperty));
            }
            set {
                this.SetValue(UnselectedIconColorProperty, value);
            }
        }
        
        public bool IsTextVisible {
            get {
                return (bool)(this.GetValue(IsTextVisibleProperty));
            }
            set {
                this.SetValue(IsTextVisibleProperty, value);
            }
        }
        /// <summary>
        /// The flag is raised before the first updates so later property changes reach them.
        /// LabelSize is set to 12 here, replacing the registered default of 15 for every new
        /// instance.
        /// </summary>
        public CustomTabItem()
        {
            InitializeComponent();
            this.isInitialized = true;
            this.LabelSize = 12;
            this.UpdateTextVisibility();
            this.UpdateColors();
        }
        /// <summary>
        /// The base call runs first so inherited handling still happens. Each matched branch
        /// returns at once. Any property name not listed, such as LabelSize or FontFamily, triggers
        /// no update here.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (!this.isInitialized)
            {
                return;
            }
            if (propertyName == nameof(this.IsTextVisible))
            {
                this.UpdateTextVisibility();
                return;
            }
            else if (propertyName == nameof(this.UnselectedLabelColor) || propertyName == nameof(this.UnselectedIconColor) || propertyName == nameof(this.SelectedTabColor) || propertyName == nameof(this.IsSelected))
            {
                this.UpdateColors();
                return;
            }
        }
        /// <summary>
        /// With text visible, the text row takes a 5-star share of the grid and the icon sits at
        /// the end of its cell, next to the text. With text hidden, the row collapses to height 0
        /// and the icon is centred in the remaining space.
        /// </summary>
        private void UpdateTextVisibility()
        {
            if (this.IsTextVisible)
            {
                this.TextRowDefinition.Height = new GridLength(5, GridUnitType.Star);
                this.Icon.VerticalOptions = LayoutOptions.End;
            }
            else
            {
                this.TextRowDefinition.Height = new GridLength(0);
                this.Icon.VerticalOptions = LayoutOptions.Center;
            }
        }
        /// <summary>
        /// The label and the icon share one selected colour but take separate unselected colours.
        /// For example, with IsSelected false, the label uses UnselectedLabelColor and the icon
        /// tint uses UnselectedIconColor. With IsSelected true, both use SelectedIconAndTextColor.
        /// </summary>
        private void UpdateColors()
        {
            IconText.TextColor = this.IsSelected ? SelectedIconAndTextColor : UnselectedLabelColor;
            // The icon is recoloured through the library's image tint effect rather than a colour
            // property on the image.
            Sharpnado.Tabs.Effects.ImageEffect.SetTintColor(this.Icon, this.IsSelected ? SelectedIconAndTextColor : UnselectedIconColor);
        }
        /// <summary>
        /// Overrides the base hook with an empty body, so a badge change causes no action in this
        /// class.
        /// </summary>
        protected override void OnBadgeChanged(Sharpnado.Tabs.BadgeView oldBadge)
        {
        }
        
        /// <summary>
        /// No property here registers a change callback. All reactions go through the
        /// OnPropertyChanged override, which covers only visibility and colours.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty FontFamilyProperty = global::Xamarin.Forms.BindableProperty.Create(
            "FontFamily", typeof(string), typeof(CustomTabItem), default(string), global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        /// <summary>
        /// The label defaults to an empty string, not null.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty LabelProperty = global::Xamarin.Forms.BindableProperty.Create(
            "Label", typeof(string), typeof(CustomTabItem), string.Empty, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        public static readonly global::Xamarin.Forms.BindableProperty LabelSizeProperty = global::Xamarin.Forms.BindableProperty.Create(
            "LabelSize", typeof(double), typeof(CustomTabItem), (double)15, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        public static readonly global::Xamarin.Forms.BindableProperty UnselectedLabelColorProperty = global::Xamarin.Forms.BindableProperty.Create(
            "UnselectedLabelColor", typeof(Xamarin.Forms.Color), typeof(CustomTabItem), global::Xamarin.Forms.Color.Default, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        public static readonly global::Xamarin.Forms.BindableProperty SelectedIconAndTextColorProperty = global::Xamarin.Forms.BindableProperty.Create(
            "SelectedIconAndTextColorProperty", typeof(Xamarin.Forms.Color), typeof(CustomTabItem), global::Xamarin.Forms.Color.Default, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        public static readonly global::Xamarin.Forms.BindableProperty IconImageSourceProperty = global::Xamarin.Forms.BindableProperty.Create(
            "IconImageSource", typeof(global::Xamarin.Forms.ImageSource), typeof(CustomTabItem), default(global::Xamarin.Forms.ImageSource), global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        /// <summary>
        /// A new tab item shows a 30-unit icon unless a size is set.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty IconSizeProperty = global::Xamarin.Forms.BindableProperty.Create(
            "IconSize", typeof(double), typeof(global::Sharpnado.Tabs.BottomTabItem), (double)30, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        public static readonly global::Xamarin.Forms.BindableProperty UnselectedIconColorProperty = global::Xamarin.Forms.BindableProperty.Create(
            "UnselectedIconColor", typeof(Xamarin.Forms.Color), typeof(CustomTabItem), null, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
        /// <summary>
        /// Defaults to true, so the text row is shown until a caller hides it.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty IsTextVisibleProperty = global::Xamarin.Forms.BindableProperty.Create(
            "IsTextVisible", typeof(bool), typeof(CustomTabItem), true, global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: null);
    }
}
