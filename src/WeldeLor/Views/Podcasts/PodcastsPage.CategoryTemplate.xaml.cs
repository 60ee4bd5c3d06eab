/*
 * Builds the data template for podcast category items: each item is a two-row grid with a
 * shadowed, rounded tile holding an image bound to Media, above a centered caption bound to Name.
 * IdiomSize sets the tile size, the first row's height and the caption width, so phones get
 * smaller tiles than tablets and desktops. Colors and corner radius are dynamic resources, so a
 * theme change also restyles tiles that already exist.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels.Podcast;
using ReactiveUI;
using ReactiveUI.XamForms;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace WeldeLor.Views.Podcasts
{
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
        private DataTemplate CreateCategoryTemplate()
        {
            // The factory runs once for each item the list creates, so every item gets its own
            // grid, border, image and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 8d
                };
                // The row height matches the border size, so the tile fills its row exactly; on a
                // phone both are 130.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(IdiomSize()) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var border = new SfBorder
                {
                    BorderWidth = 0d,
                    HasShadow = true,
                    HeightRequest = IdiomSize(),
                    WidthRequest = IdiomSize()
                };
                Grid.SetRow(border, 0);
                border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-500");
                border.SetDynamicResource(SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");

                var image = new OptimizedCachedImage
                {
                    Aspect = Aspect.AspectFill,
                    IsOpaque = true,
                    DownsampleToViewSize = false
                };
                image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, "Media");
                border.Content = image;
                grid.Children.Add(border);

                var label = new FixedFontSizeLabel
                {
                    Style = FindStyle("Style.Label.Sub"),
                    Margin = new Thickness(0d, 0d, 0d, 8d),
                    FontSize = 10d,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    WidthRequest = IdiomSize()
                };
                Grid.SetRow(label, 1);
                label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                label.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(label);

                return grid;
            });
        }

        private static double IdiomSize()
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return 130d;
                case TargetIdiom.Tablet:
                case TargetIdiom.Desktop:
                    return 260d;
                // Any other idiom gets 0, which collapses the image row and gives the tile and
                // caption zero width.
                default:
                    return 0d;
            }
        }
    }
}
