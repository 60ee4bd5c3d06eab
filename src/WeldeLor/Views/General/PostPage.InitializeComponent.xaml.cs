/*
 * Builds the post page's view tree in code inside a scroll view: featured stories in an
 * auto-playing rotator, two horizontal category lists and a list of latest stories. Page and
 * application resources are merged first so that style and converter lookups resolve. Each section
 * hides through the same converter on its collection. The loading indicator applies that converter
 * to FirstRowCategories with the opposite parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Syncfusion.SfRotator.XForms;
using WeldeLor.Behaviors;
using WeldeLor.ViewModels.General;
using WeldeLor.Controls;
using WeldeLor.Converters;
using WeldeLor.Resources.Dictionaries;

namespace WeldeLor.Views.General
{
    public partial class PostPage : InfiniteScrollContentPage<PostPageViewModel>
    {
        private PostPage postPage;
        private SfRotator Rotator;
        private SfListView FirstRowCategoryTile;
        private SfListView SecondRowCategoryTile;

        /// <summary>
        /// Resources are filled before any StaticResource call; the local lookup checks the page
        /// dictionary first, then the application's.
        /// </summary>
        private void InitializeComponent()
        {
            postPage = this;

            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new BaseDictionary());
            Resources.MergedDictionaries.Add(new NewsDictionary());
            Resources.Add("timeSpanToReadTimeConverter", new TimeSpanToReadTimeConverter());
            Resources.Add("BoolToStringConverter", new BooleanToStringConverter());
            Resources.Add("collectionNullOrEmptyToVisibilityConverter", new CollectionNullOrEmptyToVisibilityConverter());

            object StaticResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            var nullOrEmptyConverter = (IValueConverter)StaticResource("collectionNullOrEmptyToVisibilityConverter");

            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);
            this.SetBinding(HeaderLabelTextProperty, "HeaderLabelText");
            this.SetBinding(CategoryLabelTextProperty, "CategoryLabelText");
            this.SetBinding(FirstRowCategoryLabelTextProperty, "FirstRowCategoryLabelText");
            this.SetBinding(SecondRowCategoryLabelTextProperty, "SecondRowCategoryLabelText");

            var scrollView = new CustomScrollView();
            scrollView.Scrolled += ScrollView_OnScrolled;
            scrollView.SetDynamicResource(BackgroundColorProperty, "Gray-100");

            var stack = new StackLayout { Spacing = 10 };
            stack.SetDynamicResource(MarginProperty, "Header.Page.Main.Margin");

            // Featured stories
            var headerLabel = new FixedFontSizeLabel { Style = (Style)StaticResource("Style.Label.Sub") };
            headerLabel.SetBinding(Label.TextProperty, new Binding("HeaderLabelText", source: this));
            headerLabel.SetBinding(IsVisibleProperty, new Binding("FeaturedStories", converter: nullOrEmptyConverter, converterParameter: false));
            stack.Children.Add(headerLabel);

            Rotator = new SfRotator
            {
                BackgroundColor = (Color)StaticResource("Transparent"),
                EnableAutoPlay = true,
                NavigationDelay = 5000,
                DotPlacement = DotPlacement.OutSide,
                DotsBorderColor = Color.Transparent,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 250 : 400,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                NavigationDirection = NavigationDirection.Horizontal,
                NavigationStripMode = NavigationStripMode.Dots,
                VerticalOptions = LayoutOptions.Start
            };
            // FeatureStoryItemTemplate finds the rotator by its name, so the page gets a name scope.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Rotator", Rotator);
            Rotator.SetBinding(SfRotator.ItemsSourceProperty, "FeaturedStories");
            Rotator.SetDynamicResource(SfRotator.SelectedDotColorProperty, "PrimaryColor");
            Rotator.SetDynamicResource(SfRotator.UnselectedDotColorProperty, "Gray-500");
            Rotator.SetBinding(IsVisibleProperty, new Binding("FeaturedStories", converter: nullOrEmptyConverter, converterParameter: false));
            var featuredStoryTemplate = new DataTemplate();
            var featuredStoryLoader = new FeaturedStoryTemplate { root = this };
            featuredStoryLoader.parentValues = new object[] { featuredStoryTemplate, Rotator, stack, scrollView, this };
            ((IDataTemplate)featuredStoryTemplate).LoadTemplate = featuredStoryLoader.LoadDataTemplate;
            Rotator.ItemTemplate = featuredStoryTemplate;
            stack.Children.Add(Rotator);

            // Categories
            var categoryLabel = new FixedFontSizeLabel { Style = (Style)StaticResource("Style.Label.Sub") };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryLabelText", source: this));
            categoryLabel.SetBinding(IsVisibleProperty, new Binding("FirstRowCategories", converter: nullOrEmptyConverter, converterParameter: false));
            stack.Children.Add(categoryLabel);

            var firstRowLabel = new FixedFontSizeLabel { Style = (Style)StaticResource("Style.Label.Sub") };
            firstRowLabel.SetBinding(Label.TextProperty, new Binding("FirstRowCategoryLabelText", source: this));
            firstRowLabel.SetBinding(IsVisibleProperty, new Binding("FirstRowCategories", converter: nullOrEmptyConverter, converterParameter: false));
            stack.Children.Add(firstRowLabel);

            FirstRowCategoryTile = new SfListView
            {
                Margin = new Thickness(-4, 0, -4, 0),
                Orientation = Orientation.Horizontal,
                AutoFitMode = AutoFitMode.Height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 170 : 260,
                ItemSpacing = new Thickness(4),
                Style = (Style)StaticResource("SfListViewStyle")
            };
            FirstRowCategoryTile.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            FirstRowCategoryTile.SetBinding(SfListView.ItemsSourceProperty, "FirstRowCategories");
            FirstRowCategoryTile.SetBinding(IsVisibleProperty, new Binding("FirstRowCategories", converter: nullOrEmptyConverter, converterParameter: false));
            var firstRowTapBehavior = new SfListViewTapBehavior();
            firstRowTapBehavior.SetBinding(SfListViewTapBehavior.CommandProperty, new Binding("BindingContext.CategorySelectedCommand", source: this));
            FirstRowCategoryTile.Behaviors.Add(firstRowTapBehavior);
            var firstRowTemplate = new DataTemplate();
            var firstRowLoader = new FirstRowCategoryTemplate { root = this };
            firstRowLoader.parentValues = new object[] { firstRowTemplate, FirstRowCategoryTile, stack, scrollView, this };
            ((IDataTemplate)firstRowTemplate).LoadTemplate = firstRowLoader.LoadDataTemplate;
            FirstRowCategoryTile.ItemTemplate = firstRowTemplate;
            FirstRowCategoryTile.LayoutManager = new GridLayout { SpanCount = Device.Idiom == TargetIdiom.Desktop ? 4 : 1 };
            stack.Children.Add(FirstRowCategoryTile);

            var secondRowLabel = new FixedFontSizeLabel { Style = (Style)StaticResource("Style.Label.Sub") };
            secondRowLabel.SetBinding(Label.TextProperty, new Binding("SecondRowCategoryLabelText", source: this));
            secondRowLabel.SetBinding(IsVisibleProperty, new Binding("SecondRowCategories", converter: nullOrEmptyConverter, converterParameter: false));
            stack.Children.Add(secondRowLabel);

            SecondRowCategoryTile = new SfListView
            {
                Margin = new Thickness(-4, 0, -4, 0),
                Orientation = Orientation.Horizontal,
                AutoFitMode = AutoFitMode.Height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 170 : 260,
                ItemSpacing = new Thickness(4),
                Style = (Style)StaticResource("SfListViewStyle")
            };
            SecondRowCategoryTile.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            SecondRowCategoryTile.SetBinding(SfListView.ItemsSourceProperty, "SecondRowCategories");
            SecondRowCategoryTile.SetBinding(IsVisibleProperty, new Binding("SecondRowCategories", converter: nullOrEmptyConverter, converterParameter: false));
            var secondRowTapBehavior = new SfListViewTapBehavior();
            secondRowTapBehavior.SetBinding(SfListViewTapBehavior.CommandProperty, new Binding("BindingContext.CategorySelectedCommand", source: this));
            SecondRowCategoryTile.Behaviors.Add(secondRowTapBehavior);
            var secondRowTemplate = new DataTemplate();
            var secondRowLoader = new SecondRowCategoryTemplate { root = this };
            secondRowLoader.parentValues = new object[] { secondRowTemplate, SecondRowCategoryTile, stack, scrollView, this };
            ((IDataTemplate)secondRowTemplate).LoadTemplate = secondRowLoader.LoadDataTemplate;
            SecondRowCategoryTile.ItemTemplate = secondRowTemplate;
            SecondRowCategoryTile.LayoutManager = new GridLayout { SpanCount = Device.Idiom == TargetIdiom.Desktop ? 4 : 1 };
            stack.Children.Add(SecondRowCategoryTile);

            // Latest stories
            var moreLabel = new FixedFontSizeLabel { Style = (Style)StaticResource("Style.Label.Sub") };
            moreLabel.SetBinding(Label.TextProperty, new Binding("MoreLabelText", source: this));
            moreLabel.SetBinding(IsVisibleProperty, new Binding("LatestStories", converter: nullOrEmptyConverter, converterParameter: false));
            stack.Children.Add(moreLabel);

            var latestStories = new StackLayout { Spacing = 16 };
            latestStories.SetBinding(BindableLayout.ItemsSourceProperty, "LatestStories");
            latestStories.SetBinding(IsVisibleProperty, new Binding("LatestStories", converter: nullOrEmptyConverter, converterParameter: false));
            var latestStoryTemplate = new DataTemplate();
            var latestStoryLoader = new LatestStoryTemplate { root = this };
            latestStoryLoader.parentValues = new object[] { latestStoryTemplate, latestStories, stack, scrollView, this };
            ((IDataTemplate)latestStoryTemplate).LoadTemplate = latestStoryLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(latestStories, latestStoryTemplate);
            stack.Children.Add(latestStories);

            var loadingIndicator = new LoadingIndicator();
            loadingIndicator.SetBinding(IsVisibleProperty, new Binding("FirstRowCategories", converter: nullOrEmptyConverter, converterParameter: true));
            stack.Children.Add(loadingIndicator);

            scrollView.Content = stack;
            Content = scrollView;
        }

        /// <summary>
        /// Item loaders of the templates above: each builds one item's view when its list
        /// realises the item.
        /// </summary>
        private sealed class FeaturedStoryTemplate
        {
            internal PostPage root;
            /// <summary>
            /// Holds the template, its owning list, stack, scroll view and page; LoadDataTemplate
            /// does not read it.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.FeatureStoryItemTemplate.CreateContent();
        }

        private sealed class FirstRowCategoryTemplate
        {
            internal PostPage root;
            internal object[] parentValues;

            /// <summary>
            /// Builds a new category template for every realised item; both row loaders share this
            /// method.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateCategoryItemTemplate().CreateContent();
        }

        private sealed class SecondRowCategoryTemplate
        {
            internal PostPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.CreateCategoryItemTemplate().CreateContent();
        }

        private sealed class LatestStoryTemplate
        {
            internal PostPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var item = new PostListItemView();
                // Points the item at the page's BindingContext rather than only the row's own data
                // item.
                item.SetBinding(PostListItemView.ParentBindingContextProperty, new Binding(nameof(BindingContext), source: root));
                item.SetBinding(PostListItemView.CanUserBookmarkProperty, new Binding("CanUserBookmark", source: root));
                return item;
            }
        }
    }
}
