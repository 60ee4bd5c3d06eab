/*
 * Code-behind for a reactive view bound to PodcastPageViewModel. After the XAML is built, it hooks
 * the Loaded event of two lists so that on Android a platform service can enable nested scrolling
 * on each one, and the finalizer unhooks them. Two nested template classes build the item views
 * and hold a reference to the page so they can look up its styles. One builds the latest-podcast
 * tile in code, and the other asks the page for its category template.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.Views.General;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Podcasts
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
        public PodcastsPage()
        {
            // This has to run first, because it creates LatestPodcastTile and CategoryTile;
            // subscribing before it would hit null fields.
            InitializeComponent();

            // Both lists share one handler, which tells them apart through its sender.
            LatestPodcastTile.Loaded += ListView_Loaded;
            CategoryTile.Loaded += ListView_Loaded;
        }

        /// <summary>
        /// Runs only when the page is garbage collected, and removes the shared handler from both
        /// lists.
        /// </summary>
        ~PodcastsPage()
        {
            LatestPodcastTile.Loaded -= ListView_Loaded;
            CategoryTile.Loaded -= ListView_Loaded;
        }

        /// <summary>
        /// On Android it resolves IDependencyServiceListView and hands it the loaded list, assuming
        /// sender is an SfListView; on other platforms it does nothing.
        /// </summary>
        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
                DependencyService.Get<WeldeLor.Interfaces.Views.IDependencyServiceListView>().SetNestedScrollingEnabled((SfListView)sender);
        }

        /// <summary>
        /// Tile of the latest podcasts list: cover, video badge, name and artist.
        /// </summary>
        private sealed class LatestPodcastTemplate
        {
            /// <summary>
            /// Must be set before LoadDataTemplate runs, since the labels call root.FindStyle.
            /// </summary>
            internal PodcastsPage root;

            internal object LoadDataTemplate()
            {
                // The cover row is a fixed 260 high, and the two star rows split the remaining
                // height equally between the name and the artist.
                var grid = new Grid { RowSpacing = 2 };
                grid.RowDefinitions.Add(new RowDefinition { Height = 260 });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var cover = new OptimizedCachedImage { Aspect = Aspect.AspectFill, IsOpaque = true, DownsampleToViewSize = false };
                cover.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, "Media");
                var border = new SfBorder { BorderWidth = 0, HasShadow = true, HeightRequest = 260, WidthRequest = 260, Content = cover };
                border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-500");
                border.SetDynamicResource(SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");
                grid.Children.Add(border);

                // The color is read once from the application resources rather than tracked, and a
                // missing key throws. With no row set, the badge sits in row 0 over the cover.
                var badge = new SliderItemBadge { Color = (Color)Application.Current.Resources["PrimaryColor"] };
                // The label text comes from the current language object, while visibility comes
                // from the item's IsVideoAssigned.
                badge.SetBinding(SliderItemBadge.LabelProperty, new Binding("Video", source: Common.Constants.Language.Current));
                badge.SetBinding(VisualElement.IsVisibleProperty, "IsVideoAssigned");
                grid.Children.Add(badge);

                var name = new FixedFontSizeLabel
                {
                    Style = root.FindStyle("Style.Label.Sub"),
                    Margin = new Thickness(0, 5, 0, 0),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    WidthRequest = 260
                };
                name.SetDynamicResource(Label.FontFamilyProperty, "Oxygen-Bold");
                name.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                name.SetBinding(Label.TextProperty, "Name");
                Grid.SetRow(name, 1);
                grid.Children.Add(name);

                var artist = new FixedFontSizeLabel
                {
                    Style = root.FindStyle("Style.Label.Sub"),
                    Margin = new Thickness(0, 5, 0, 0),
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                artist.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                artist.SetBinding(Label.TextProperty, "Artist");
                Grid.SetRow(artist, 2);
                grid.Children.Add(artist);

                // Each call returns a new grid, so every item gets its own views.
                return grid;
            }
        }

        /// <summary>
        /// Tile of the podcast albums list, built by CreateCategoryTemplate.
        /// </summary>
        private sealed class CategoryTemplate
        {
            internal PodcastsPage root;

            internal object LoadDataTemplate() => root.CreateCategoryTemplate().CreateContent();
        }
    }
}
