// Stand-in for Syncfusion.Core.XForms: SfBadgeView (Syncfusion.XForms.BadgeView) and SfTextInputLayout
// (Syncfusion.XForms.TextInputLayout), named by usings in src/: views that hold their content.
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public class SfBadgeView : ContentView
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), null);

        public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
    }
}

namespace Syncfusion.XForms.TextInputLayout
{
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null);

        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
    }
}
