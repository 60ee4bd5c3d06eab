/*
 * Draws a small white label inside a frame whose background follows Color, anchored top-left with
 * an 8-unit margin. Both bindable properties are bound in the constructor with the badge itself as
 * source, so setting Label or Color from XAML or a binding updates the inner text and the frame
 * background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Views.General
{
    /// <summary>
    /// A small coloured tag laid over a slider item's picture (e.g. "Video"): its Label on a
    /// rounded background of its Color, at the top left.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SliderItemBadge : ContentView
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(SliderItemBadge), null);

        /// <summary>
        /// Color.Default leaves the frame on the platform's default background until a colour is
        /// set.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SliderItemBadge), Color.Default);

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public SliderItemBadge()
        {
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            Margin = new Thickness(8);

            var text = new Label { FontSize = 10, TextColor = Color.White };
            // The full name Xamarin.Forms.Label is needed here because a bare Label in this class
            // resolves to its own string property, which has no TextProperty.
            text.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));

            var frame = new Frame { Padding = new Thickness(6, 2), CornerRadius = 4, HasShadow = false, Content = text };
            frame.SetBinding(BackgroundColorProperty, new Binding(nameof(Color), source: this));
            Content = frame;
        }
    }
}
