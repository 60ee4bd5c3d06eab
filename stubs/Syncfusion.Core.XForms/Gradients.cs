// Stand-in for Syncfusion.Core.XForms (Syncfusion.XForms.Graphics): gradient brushes that keep their stops,
// and SfGradientView that keeps the brush it paints.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientStop : Element
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(double), typeof(SfGradientStop), 0d);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    }

    public abstract class SfGradientBrush : Element
    {
        public static readonly BindableProperty GradientStopsProperty =
            BindableProperty.Create(nameof(GradientStops), typeof(ObservableCollection<SfGradientStop>), typeof(SfGradientBrush),
                defaultValueCreator: _ => new ObservableCollection<SfGradientStop>());

        public ObservableCollection<SfGradientStop> GradientStops
        {
            get => (ObservableCollection<SfGradientStop>)GetValue(GradientStopsProperty);
            set => SetValue(GradientStopsProperty, value);
        }

        protected SfGradientBrush()
        {
            GradientStops.CollectionChanged += (s, e) => AdoptStops();
        }

        // The stops hang under the brush so that their bindings and dynamic resources resolve through it.
        private void AdoptStops()
        {
            foreach (var stop in GradientStops)
                stop.Parent = this;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == GradientStopsProperty.PropertyName)
            {
                GradientStops.CollectionChanged += (s, e) => AdoptStops();
                AdoptStops();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var stop in GradientStops)
                SetInheritedBindingContext(stop, BindingContext);
        }
    }

    public class SfLinearGradientBrush : SfGradientBrush
    {
        public static readonly BindableProperty StartPointProperty =
            BindableProperty.Create(nameof(StartPoint), typeof(Point), typeof(SfLinearGradientBrush), new Point(0, 0));
        public static readonly BindableProperty EndPointProperty =
            BindableProperty.Create(nameof(EndPoint), typeof(Point), typeof(SfLinearGradientBrush), new Point(1, 1));

        public Point StartPoint { get => (Point)GetValue(StartPointProperty); set => SetValue(StartPointProperty, value); }
        public Point EndPoint { get => (Point)GetValue(EndPointProperty); set => SetValue(EndPointProperty, value); }
    }

    /// <summary>
    /// SfGradientView has no renderer in this stub and paints nothing; it only keeps its brush. The
    /// library's view fills its bounds with BackgroundBrush.
    /// </summary>
    public class SfGradientView : View
    {
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfGradientBrush), typeof(SfGradientView),
                propertyChanged: (b, o, n) => { if (n is SfGradientBrush brush) brush.Parent = (Element)b; });

        public SfGradientBrush BackgroundBrush { get => (SfGradientBrush)GetValue(BackgroundBrushProperty); set => SetValue(BackgroundBrushProperty, value); }
    }
}
