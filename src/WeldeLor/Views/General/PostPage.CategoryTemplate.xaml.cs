/*
 * Builds the item template for the page's category list. Each item is a two-row card: a shadowed,
 * rounded border holding a cached image bound to Media, and a centered, wrapping caption bound to
 * Name below it. The caption's style is looked up by key in the page's resources first, then the
 * application's.
 */
using Common.ViewModels.General;
using WeldeLor.ViewModels.General;
using WeldeLor.Models;
using Common.Constants;
using FFImageLoading.Forms;
using MediaManager;
using WeldeLor.Controls;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Border;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ItemsViewScrolledEventArgs = Syncfusion.ListView.XForms.ItemsViewScrolledEventArgs;

namespace WeldeLor.Views.General
{
    public partial class PostPage : InfiniteScrollContentPage<PostPageViewModel>
    {
        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory runs each time the list creates an item view, so every item gets its own
            // grid, and the bindings resolve against that item's binding context by the property
            // names Media and Name.
            return new DataTemplate(() =>
            {
                var grid = new Grid { RowSpacing = 8 };
                // Both rows are Auto, so each row is as tall as its content: the card in row 0 and
                // the caption in row 1.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var border = new SfBorder
                {
                    BorderWidth = 0,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = new OnIdiom<double> { Phone = 130, Tablet = 240, Desktop = 120 },
                    WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 224, Desktop = 200 }
                };
                // SetDynamicResource keeps following these keys, so a later change to the resource
                // under that key restyles cards that already exist.
                border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-500");
                border.SetDynamicResource(SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");

                var image = new OptimizedCachedImage
                {
                    Aspect = Aspect.AspectFill,
                    IsOpaque = true,
                    HeightRequest = new OnIdiom<double> { Phone = 130, Tablet = 240, Desktop = 120 },
                    WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 224, Desktop = 200 },
                    DownsampleToViewSize = false
                };
                Grid.SetRow(image, 0);
                image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, nameof(PostCategoryViewModel.Media));

                border.Content = image;
                // The border sets no row, so it takes the default row 0.
                grid.Children.Add(border);

                var label = new FixedFontSizeLabel
                {
                    Margin = new Thickness(0, 0, 0, 8),
                    Style = FindStyle("Style.Label.Sub"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 224, Desktop = 200 }
                };
                Grid.SetRow(label, 1);
                label.SetBinding(Label.TextProperty, nameof(PostCategoryViewModel.Name));

                grid.Children.Add(label);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            object value;
            // Page resources are searched first and take precedence over application resources
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;

            // The null-conditional check returns null instead of throwing when there is no current
            // application.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // The result is also null when a value is found under the key but is not a Style,
            // because of the as cast.
            return null;
        }
    }
}
