/*
 * A reusable content view exposing a bindable Text string that a parent page can set or bind; the
 * constructor builds its layout from compiled XAML.
 */
namespace WeldeLor.Views.OnBoarding {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CheckmarkItemView : global::Xamarin.Forms.ContentView {
        
        /// <summary>
        /// Registers "Text" with a null default and one-way binding and no validation, coercion or
        /// change callbacks, so any string, null included, is stored as given.
        /// </summary>
        public static global::Xamarin.Forms.BindableProperty TextProperty = global::Xamarin.Forms.BindableProperty.Create("Text", typeof(string), typeof(CheckmarkItemView), default(string), global::Xamarin.Forms.BindingMode.OneWay, validateValue: default(global::Xamarin.Forms.BindableProperty.ValidateValueDelegate), propertyChanged: default(global::Xamarin.Forms.BindableProperty.BindingPropertyChangedDelegate), propertyChanging: default(global::Xamarin.Forms.BindableProperty.BindingPropertyChangingDelegate), coerceValue: default(global::Xamarin.Forms.BindableProperty.CoerceValueDelegate), defaultValueCreator: default(global::Xamarin.Forms.BindableProperty.CreateDefaultValueDelegate));
        
        public string Text {
            get {
                // Reads from the bindable property store, so values pushed by a binding show up
                // here too.
                return ((string)(this.GetValue(CheckmarkItemView.TextProperty)));
            }
            set {
                this.SetValue(CheckmarkItemView.TextProperty, value);
            }
        }
        
        public CheckmarkItemView() {
            // Builds the view's XAML-declared children; without it the view stays empty.
            this.InitializeComponent();
        }
    }
}
