/*
 * Builds the page in code: latest-podcast and category lists with headers and a loading indicator,
 * each bound to the view model, shown or hidden through one converter with opposite parameters.
 */
using Common.Constants;
using Common.ViewModels.Podcast;
using WeldeLor.Behaviors;
using WeldeLor.Controls;
using WeldeLor.Converters;
using WeldeLor.Resources.Dictionaries;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.Views.General;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ListView = Syncfusion.ListView.XForms.SfListView;

namespace WeldeLor.Views.Podcasts
{
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
        /// <summary>
        /// Used as the binding source so each tap behavior reaches the page's BindingContext
        /// commands.
        /// </summary>
        private PodcastsPage podcastsPage;
        private ListView LatestPodcastTile;
        private ListView CategoryTile;

        private void InitializeComponent()
        {
            var collectionNullOrEmptyToVisibilityConverter = new CollectionNullOrEmptyToVisibilityConverter();

            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new BaseDictionary());
            Resources.MergedDictionaries.Add(new NewsDictionary());
            Resources.Add("timeSpanToReadTimeConverter", new TimeSpanToReadTimeConverter());
            Resources.Add("BoolToStringConverter", new BooleanToStringConverter());
            Resources.Add("collectionNullOrEmptyToVisibilityConverter", collectionNullOrEmptyToVisibilityConverter);

            podcastsPage = this;
            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);

            var content = new StackLayout { Spacing = 10d };
            content.SetDynamicResource(MarginProperty, "Header.Page.Main.Margin");

            var latestHeader = new FixedFontSizeLabel { Style = FindStyle("Style.Label.Sub") };
            latestHeader.SetBinding(Label.TextProperty, new Binding("PodcastLatestItems", source: Language.Current));
            latestHeader.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Categories", converter: collectionNullOrEmptyToVisibilityConverter, converterParameter: false));
            content.Children.Add(latestHeader);

            LatestPodcastTile = new ListView
            {
                Margin = new Thickness(-4d, 0d, -4d, 0d),
                Padding = new Thickness(0d),
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                AutoFitMode = AutoFitMode.DynamicHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 310d,
                ItemSpacing = new Thickness(4d),
                Style = FindStyle("SfListViewStyle")
            };
            LatestPodcastTile.SetBinding(ListView.ItemsSourceProperty, new Binding("LatestPodcasts"));
            LatestPodcastTile.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("LatestPodcasts", converter: collectionNullOrEmptyToVisibilityConverter, converterParameter: false));
            var latestTapBehavior = new SfListViewTapBehavior();
            latestTapBehavior.SetBinding(SfListViewTapBehavior.CommandProperty,
                new Binding("BindingContext.ItemSelectedCommand", source: podcastsPage));
            LatestPodcastTile.Behaviors.Add(latestTapBehavior);
            LatestPodcastTile.ItemTemplate = new DataTemplate(new LatestPodcastTemplate { root = this }.LoadDataTemplate);
            LatestPodcastTile.LayoutManager = new GridLayout { SpanCount = Device.Idiom == TargetIdiom.Desktop ? 4 : 1 };
            content.Children.Add(LatestPodcastTile);

            var categoriesHeader = new FixedFontSizeLabel { Style = FindStyle("Style.Label.Sub") };
            categoriesHeader.SetBinding(Label.TextProperty, new Binding("PodcastAlbums", source: Language.Current));
            categoriesHeader.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Categories", converter: collectionNullOrEmptyToVisibilityConverter, converterParameter: false));
            content.Children.Add(categoriesHeader);

            CategoryTile = new ListView
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(-4d, 0d, -4d, 0d),
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                AutoFitMode = AutoFitMode.DynamicHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = new OnIdiom<double> { Phone = 350d, Tablet = 650d, Desktop = 650d },
                ItemSpacing = new Thickness(4d),
                Style = FindStyle("SfListViewStyle")
            };
            CategoryTile.SetBinding(ListView.ItemsSourceProperty, new Binding("Categories"));
            CategoryTile.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Categories", converter: collectionNullOrEmptyToVisibilityConverter, converterParameter: false));
            var categoryTapBehavior = new SfListViewTapBehavior();
            categoryTapBehavior.SetBinding(SfListViewTapBehavior.CommandProperty,
                new Binding("BindingContext.CategorySelectedCommand", source: podcastsPage));
            CategoryTile.Behaviors.Add(categoryTapBehavior);
            CategoryTile.ItemTemplate = new DataTemplate(new CategoryTemplate { root = this }.LoadDataTemplate);
            CategoryTile.LayoutManager = new GridLayout { SpanCount = Device.Idiom == TargetIdiom.Desktop ? 4 : 2 };
            content.Children.Add(CategoryTile);

            var loadingIndicator = new LoadingIndicator();
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Categories", converter: collectionNullOrEmptyToVisibilityConverter, converterParameter: true));
            content.Children.Add(loadingIndicator);

            Content = new CustomScrollView { Content = content };
        }

        private Style FindStyle(string key)
        {
            // Checks the page's resources, merged dictionaries included, before falling back to
            // the application's resources.
            return (Style)(Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key]);
        }
    }
}
