// Stand-in for PanCardView's IndicatorsControl: one dot per item, the selected one highlighted.
using System.Collections;
using Xamarin.Forms;

namespace PanCardView.Controls
{
    /// <summary>
    /// A row of dots, one per item of ItemsSource; the dot at SelectedIndex gets SelectedIndicatorColor.
    /// </summary>
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(IndicatorsControl), null,
            propertyChanged: (b, o, n) => ((IndicatorsControl)b).Rebuild());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(IndicatorsControl), -1,
            propertyChanged: (b, o, n) => ((IndicatorsControl)b).UpdateColors());

        public static readonly BindableProperty SelectedIndicatorColorProperty = BindableProperty.Create(
            nameof(SelectedIndicatorColor), typeof(Color), typeof(IndicatorsControl), Color.White,
            propertyChanged: (b, o, n) => ((IndicatorsControl)b).UpdateColors());

        public static readonly BindableProperty UnselectedIndicatorColorProperty = BindableProperty.Create(
            nameof(UnselectedIndicatorColor), typeof(Color), typeof(IndicatorsControl), Color.Gray,
            propertyChanged: (b, o, n) => ((IndicatorsControl)b).UpdateColors());

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.End;
        }

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public Color SelectedIndicatorColor { get => (Color)GetValue(SelectedIndicatorColorProperty); set => SetValue(SelectedIndicatorColorProperty, value); }

        public Color UnselectedIndicatorColor { get => (Color)GetValue(UnselectedIndicatorColorProperty); set => SetValue(UnselectedIndicatorColorProperty, value); }

        private void Rebuild()
        {
            Children.Clear();
            var count = ItemsSource?.Count ?? 0;
            for (int i = 0; i < count; i++)
                Children.Add(new BoxView { WidthRequest = 10, HeightRequest = 10, CornerRadius = 5 });
            UpdateColors();
        }

        private void UpdateColors()
        {
            for (int i = 0; i < Children.Count; i++)
                ((BoxView)Children[i]).Color = i == SelectedIndex ? SelectedIndicatorColor : UnselectedIndicatorColor;
        }
    }
}
