/*
 * Builds, in code, the visual tree for one podcast item: a two-row grid with a rounded, shadowed
 * image on top and a centered one-line name beneath, bound to the item's Media and Name. Resource
 * lookups go through FindTemplateResource and sizes through ForIdiom, so styles follow the
 * enclosing elements and dimensions follow the device kind.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels.Radios;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
namespace WeldeLor.Views.Radios {
    public partial class RadiosPage : ReactiveUI.XamForms.ReactiveContentView<RadiosPageViewModel> {
        private sealed partial class PodcastItemTemplateLoader {
            internal object LoadDataTemplate() {
                var grid = new Grid {
                    RowSpacing = 8d
                };
                // Both rows auto-size, so on a phone the grid is the 130-high image, plus 8 of row
                // spacing, plus the label's height.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Color and Thickness are value types, so these keys must resolve; a null lookup
                // would make the unboxing casts throw.
                var border = new SfBorder {
                    BackgroundColor = (Color)FindTemplateResource("Gray-500"),
                    BorderWidth = 0d,
                    CornerRadius = (Thickness)FindTemplateResource("Global.Image.CornerRadius"),
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = ForIdiom(130d, 240d, 120d),
                    WidthRequest = ForIdiom(130d, 240d, 120d)
                };

                var image = new OptimizedCachedImage {
                    Aspect = Aspect.AspectFill,
                    IsOpaque = true,
                    DownsampleToViewSize = false
                };
                image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, "Media");
                border.Content = image;
                grid.Children.Add(border);

                var label = new FixedFontSizeLabel {
                    Margin = new Thickness(0d, 0d, 0d, 8d),
                    Style = (Style)FindTemplateResource("Style.Label.Sub"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    WidthRequest = ForIdiom(130d, 224d, 200d)
                };
                // Row 1 puts the name below the image; the border stays in the default row 0.
                Grid.SetRow(label, 1);
                label.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(label);

                return grid;
            }

            private object FindTemplateResource(string key) {
                // Walks parentValues in order, and the first VisualElement whose own Resources
                // hold the key wins; entries that are not VisualElements are skipped.
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value)) {
                            return value;
                        }
                    }
                }

                // Falls back to application-level resources, and returns null when no Application
                // exists or neither place has the key.
                object appValue = null;
                Application.Current?.Resources?.TryGetValue(key, out appValue);
                return appValue;
            }

            /// <summary>
            /// Picks a size for the current device; for example, ForIdiom(130, 240, 120) gives 240
            /// on a tablet.
            /// </summary>
            private static double ForIdiom(double phone, double tablet, double desktop) {
                switch (Device.Idiom) {
                    case TargetIdiom.Phone:
                        return phone;
                    case TargetIdiom.Tablet:
                        return tablet;
                    case TargetIdiom.Desktop:
                        return desktop;
                    default:
                        // Any other idiom gets -1, which Xamarin.Forms treats as no size request,
                        // so the view sizes itself.
                        return -1d;
                }
            }
        }
    }
}
