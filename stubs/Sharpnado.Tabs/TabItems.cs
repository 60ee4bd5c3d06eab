// Stand-in for Sharpnado.Tabs' tab items (TabItem, UnderlinedTabItem, BottomTabItem), BadgeView and
// the ImageEffect tint: content views that know whether they are selected.
using Xamarin.Forms;

namespace Sharpnado.Tabs
{
    /// <summary>A tab: a ContentView that its TabHostView marks selected or not.</summary>
    public class TabItem : ContentView
    {
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected), typeof(bool), typeof(TabItem), false);

        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(
            nameof(SelectedTabColor), typeof(Color), typeof(TabItem), Color.Default);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        /// <summary>Hook for a badge change (no badge is set here).</summary>
        protected virtual void OnBadgeChanged(BadgeView oldBadge)
        {
        }
    }

    /// <summary>A tab that shows its Label over an underline drawn while it is selected.</summary>
    public class UnderlinedTabItem : TabItem
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            nameof(Label), typeof(string), typeof(UnderlinedTabItem), string.Empty);

        public static readonly BindableProperty LabelSizeProperty = BindableProperty.Create(
            nameof(LabelSize), typeof(double), typeof(UnderlinedTabItem), 14d);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily), typeof(string), typeof(UnderlinedTabItem), null);

        public static readonly BindableProperty UnselectedLabelColorProperty = BindableProperty.Create(
            nameof(UnselectedLabelColor), typeof(Color), typeof(UnderlinedTabItem), Color.Default);

        private readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
        private readonly BoxView underline = new BoxView { VerticalOptions = LayoutOptions.End, HeightRequest = 2 };

        public UnderlinedTabItem()
        {
            label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));
            label.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding(nameof(LabelSize), source: this));
            label.SetBinding(Xamarin.Forms.Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            Content = new Grid { RowSpacing = 0, Children = { label, underline } };
            Update();
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public double LabelSize
        {
            get => (double)GetValue(LabelSizeProperty);
            set => SetValue(LabelSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color UnselectedLabelColor
        {
            get => (Color)GetValue(UnselectedLabelColorProperty);
            set => SetValue(UnselectedLabelColorProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsSelected) || propertyName == nameof(SelectedTabColor) || propertyName == nameof(UnselectedLabelColor))
                Update();
        }

        private void Update()
        {
            if (label == null)
                return;
            label.TextColor = IsSelected ? SelectedTabColor : UnselectedLabelColor;
            underline.Color = SelectedTabColor;
            underline.IsVisible = IsSelected;
        }
    }

    /// <summary>A bottom-bar tab: a Label under an icon.</summary>
    public class BottomTabItem : TabItem
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            nameof(Label), typeof(string), typeof(BottomTabItem), string.Empty);

        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(
            nameof(IconImageSource), typeof(ImageSource), typeof(BottomTabItem), null);

        /// <summary>
        /// In this stub IsSelected and SelectedTabColor don't change how the tab looks, whereas
        /// Sharpnado's BottomTabItem colours its icon and label with SelectedTabColor while it is
        /// selected.
        /// </summary>
        public BottomTabItem()
        {
            var icon = new Image();
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(IconImageSource), source: this));
            var text = new Label { HorizontalTextAlignment = TextAlignment.Center };
            text.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));
            Content = new StackLayout { Spacing = 0, Children = { icon, text } };
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }
    }

    /// <summary>A badge a tab can carry (the type OnBadgeChanged names).</summary>
    public class BadgeView : ContentView
    {
    }
}

namespace Sharpnado.Tabs.Effects
{
    /// <summary>Tint colour of an image, kept as an attached property (no platform effect to apply it).</summary>
    public static class ImageEffect
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached(
            "TintColor", typeof(Color), typeof(ImageEffect), Color.Default);

        public static void SetTintColor(BindableObject view, Color color) => view.SetValue(TintColorProperty, color);
    }
}
