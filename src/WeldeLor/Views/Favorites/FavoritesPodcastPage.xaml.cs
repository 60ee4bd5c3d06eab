/*
 * Builds in code the item tiles and load-more footers for the page's three podcast lists. Each
 * tile is a two-row grid: a rounded, shadowed cover image with a favourite button pinned to its
 * top-right corner, and a one-line name label below. The favourite button calls a command on the
 * page's own view model and passes the tile's item. Style values are looked up in the page's
 * resources first, then in the application's.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.Views.General;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates the named lists that the template
        /// assignments below write to.
        /// </summary>
        public FavoritesPodcastPage()
        {
            InitializeComponent();

            // The lists' templates are built in code (the PodcastItemTemplate, DeleteButtonTemplate,
            // LoadMoreTemplate and LoadMoreIndicatorTemplate pieces of this class and the members
            // below); the XAML holds empty placeholders for them.
            podcastAudioList.ItemTemplate = CreatePodcastItemTemplate();
            // Right-swiping a row in the audio list shows the delete-button template, which is
            // produced by that template object's LoadDataTemplate factory.
            podcastAudioList.RightSwipeTemplate = new DataTemplate(new ContinueListeningDeleteButtonTemplate().LoadDataTemplate);
            podcastAudioList.LoadMoreTemplate = new DataTemplate(CreateLoadMoreTemplate);
            // Episodes and albums share one tile builder and differ only in which view-model
            // command the favourite button calls.
            favoritePodcastEpisodes.ItemTemplate = new DataTemplate(() => CreatePodcastItemView("BindingContext.PodcastItemFavoriteCommand"));
            favoritePodcastEpisodes.LoadMoreTemplate = new DataTemplate(LoadMoreIndicatorTemplate);
            favoritePodcastAlbums.ItemTemplate = new DataTemplate(() => CreatePodcastItemView("BindingContext.PodcastAlbumFavoriteCommand"));
            favoritePodcastAlbums.LoadMoreTemplate = CreateAlbumsLoadMoreTemplate();
        }

        // The favourite command's path is a parameter, so the episode tile of
        // FavoritesPodcastPage.EpisodeTile.xaml (PodcastItemFavoriteCommand) is built by it as well.
        private View CreatePodcastItemView (string favoriteCommandPath)
        {
            var grid = new Grid { RowSpacing = 2 };
            // The row height matches the cover's size for each idiom (Phone 130, Tablet 240,
            // Desktop 120), so the image fills the row exactly.
            grid.RowDefinitions.Add (new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 130, Tablet = 240, Desktop = 120 } });
            grid.RowDefinitions.Add (new RowDefinition { Height = 40 });

            var imageLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var cover = new OptimizedCachedImage
            {
                Aspect = Aspect.AspectFill,
                IsOpaque = true,
                DownsampleToViewSize = false,
                HeightRequest = new OnIdiom<double> { Phone = 130, Tablet = 240, Desktop = 120 },
                WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 240, Desktop = 120 }
            };
            AbsoluteLayout.SetLayoutBounds (cover, new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags (cover, AbsoluteLayoutFlags.PositionProportional);
            // The image source is bound to the row item's Media property, so each tile shows its
            // own item's cover.
            cover.SetBinding (OptimizedCachedImage.SourceToOptimizeProperty, "Media");

            var coverBorder = new SfBorder
            {
                BorderWidth = 0,
                CornerRadius = (Thickness)FindStaticResource ("Global.Image.CornerRadius"),
                HasShadow = true,
                Content = cover
            };
            imageLayout.Children.Add (coverBorder);

            var favoritesButton = new FavoritesButton ();
            // The proportional position (1, 0) puts the button at the layout's top-right corner.
            // It draws over the cover because it is added after the border.
            AbsoluteLayout.SetLayoutBounds (favoritesButton, new Rectangle (1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags (favoritesButton, AbsoluteLayoutFlags.PositionProportional);
            // These values are set directly rather than bound, so every tile shows the filled
            // favourite state with no progress state, whatever the item holds.
            favoritesButton.SetValue (FavoritesButton.IsFavoriteProperty, true);
            favoritesButton.SetValue (FavoritesButton.IsFavoriteOperationInProgressProperty, false);
            favoritesButton.SetValue (FavoritesButton.IsBookmarkProperty, false);
            // The source is the page, not the row item, so a path such as
            // "BindingContext.PodcastAlbumFavoriteCommand" resolves on the page's view model. The
            // "." binding then passes the row item itself as the parameter.
            favoritesButton.SetBinding (FavoritesButton.FavoriteCommandProperty, new Binding (favoriteCommandPath, source: this));
            favoritesButton.SetBinding (FavoritesButton.FavoriteCommandParameterProperty, ".");
            imageLayout.Children.Add (favoritesButton);

            grid.Children.Add (imageLayout);

            var nameLabel = new FixedFontSizeLabel
            {
                Margin = new Thickness (0, 5, 0, 8),
                Style = (Style)FindStaticResource ("Style.Label.Sub")
            };
            Grid.SetRow (nameLabel, 1);
            // A local value set this way takes precedence over any font size in Style.Label.Sub.
            nameLabel.SetValue (Label.FontSizeProperty, 10d);
            nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            nameLabel.HorizontalTextAlignment = TextAlignment.Center;
            nameLabel.SetBinding (Label.TextProperty, "Name");
            // One line with tail truncation keeps long names from growing the fixed 40-unit row.
            nameLabel.MaxLines = 1;
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            nameLabel.WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 224, Desktop = 200 };
            grid.Children.Add (nameLabel);

            return grid;
        }

        /// <summary>
        /// The page's dictionary wins when both define the key. A key found in neither makes the
        /// application indexer throw, and the callers' casts throw if the type differs.
        /// </summary>
        private object FindStaticResource (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        // The albums list's own copy of CreateLoadMoreTemplate (FavoritesPodcastPage.LoadMoreTemplate.xaml.cs).
        /// <summary>
        /// Builds the template for the list's load-more footer: a spinner that runs and shows only
        /// while the list reports IsBusy.
        /// </summary>
        private DataTemplate CreateAlbumsLoadMoreTemplate()
        {
            return new DataTemplate(() =>
            {
                var indicator = new LoadMoreIndicator
                {
                    Color = (Color)Application.Current.Resources["PrimaryDarkColor"],
                    VerticalOptions = LayoutOptions.Center
                };
                // Both bindings use the albums list as their source, so the spinner runs and shows
                // only while that list is busy, whatever the footer's context is.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: favoritePodcastAlbums));
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: favoritePodcastAlbums));
                return indicator;
            });
        }
    }
}
