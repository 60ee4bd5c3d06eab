// Stand-in for Syncfusion.Cards.XForms (Syncfusion.XForms.Cards.SfCardView): a ContentView card that holds its
// content and keeps its corner radius and shadow.
using Xamarin.Forms;

namespace Syncfusion.XForms.Cards
{
    public class SfCardView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfCardView), default(Thickness));
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(SfCardView), true);

        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
    }
}
