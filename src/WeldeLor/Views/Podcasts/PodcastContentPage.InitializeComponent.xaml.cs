/*
 * Builds the podcast episode page in code, binding its cover art, play button, labels, share and
 * favorite controls, video area and description to view model properties inside a scrolling stack.
 * The header and a loading indicator both bind ItemId through the same converter with opposite
 * parameters.
 */
namespace WeldeLor.Views.Podcasts
{
   using System;
   using System.ComponentModel;
   using System.Reactive.Linq;

   using WeldeLor.Behaviors;
   using WeldeLor.Controls;
   using WeldeLor.Converters;
   using WeldeLor.Helpers;
   using WeldeLor.Resources.Dictionaries;
   using WeldeLor.ViewModels.Podcast;
   using WeldeLor.Views.General;
   using ReactiveUI;
   using ReactiveUI.XamForms;
   using Syncfusion.XForms.Border;
   using Syncfusion.XForms.Buttons;
   using Xamarin.Essentials;
   using Xamarin.Forms;
   using Xamarin.Forms.Svg;
   using Xamarin.Forms.Xaml;

   /// <summary>
   /// Page for displaying a podcast episode, the DataContext, aka BindingContext is of the type <see cref="PodcastContentPageViewModel"/>.
   /// </summary>
   public partial class PodcastContentPage : ReactiveContentView<PodcastContentPageViewModel>
   {
      private PodcastContentPage podcastContentPage;
      private FFImageLoading.Forms.CachedImage backgroundImage;
      private Grid gridVideo;
      private Xamarin.CommunityToolkit.UI.Views.MediaElement VideoMediaElement;

      /// <summary>
      /// Resources, including the merged dictionaries, are added before any FindStaticResource call
      /// so that the style and font size lookups below can find them.
      /// </summary>
      private void InitializeComponent()
      {
         var dictionaries = new ResourceDictionary();
         dictionaries.MergedDictionaries.Add(new BaseDictionary());
         dictionaries.MergedDictionaries.Add(new ControlTemplateDictionary());
         dictionaries.MergedDictionaries.Add(new NewsDictionary());

         var guidNullOrEmptyToVisibilityConverter = new GuidNullOrEmptyToVisibilityConverter();
         var stringToVideoUrlConverter = new StringToVideoUrlConverter();
         var nullOrEmptyToVisibilityConverter = new NullOrEmptyToVisibilityConverter();
         var sizeByRatioConverter = new SizeByRatioConverter();

         podcastContentPage = this;
         SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
         SetValue(NavigationPage.HasNavigationBarProperty, false);
         Resources.Add(dictionaries);
         Resources.Add("boolToStringConverter", new BooleanToStringConverter());
         Resources.Add("timeSpanToReadTimeConverter", new TimeSpanToReadTimeConverter());
         Resources.Add("guidNullOrEmptyToVisibilityConverter", guidNullOrEmptyToVisibilityConverter);
         Resources.Add("stringToVideoUrlConverter", stringToVideoUrlConverter);
         Resources.Add("nullOrEmptyToVisibilityConverter", nullOrEmptyToVisibilityConverter);
         Resources.Add("sizeByRatioConverter", sizeByRatioConverter);

         var headerStack = new StackLayout { Spacing = 0 };
         headerStack.SetDynamicResource(View.MarginProperty, "Header.Page.Margin");
         headerStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemId", converter: guidNullOrEmptyToVisibilityConverter, converterParameter: false));

         var coverGrid = new Grid();
         coverGrid.SetDynamicResource(View.MarginProperty, "Header.Page.Content.Margin");

         backgroundImage = new FFImageLoading.Forms.CachedImage
         {
            IsOpaque = true,
            Aspect = Aspect.Fill,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 400,
            Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "WeldeLor.Resources.Assets.Global.picture-shadow-background.png" }).ProvideValue(null),
         };
         coverGrid.Children.Add(backgroundImage);

         var coverBorder = new SfBorder
         {
            Margin = new Thickness(0, 32, 0, 32),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HeightRequest = 280,
            WidthRequest = 280,
         };
         coverBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-500");
         coverBorder.SetValue(SfBorder.BorderWidthProperty, 0d);
         coverBorder.SetDynamicResource(SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");
         coverBorder.SetValue(SfBorder.HasShadowProperty, true);

         var coverImage = new OptimizedCachedImage
         {
            Aspect = Aspect.AspectFill,
            DownsampleToViewSize = false,
         };
         coverImage.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, "Media");
         coverBorder.Content = coverImage;
         coverGrid.Children.Add(coverBorder);

         var playButton = new SfButton
         {
            Margin = new Thickness(0, 0, 20, 10),
            TranslationX = 150,
            WidthRequest = 75,
            HeightRequest = 75,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.End,
         };
         playButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(75));
         playButton.SetValue(SfBorder.BorderThicknessProperty, new Thickness(0));
         playButton.SetValue(SfButton.BorderWidthProperty, 0d);
         playButton.SetValue(SfBorder.HasShadowProperty, true);
         playButton.SetBinding(SfButton.CommandParameterProperty, ".");
         playButton.Style = (Style)FindStaticResource("ButtonIconStyle");

         var hideWhilePlayingTrigger = new DataTrigger(typeof(SfButton))
         {
            Binding = new Binding("IsPlaying") { TargetNullValue = "False", FallbackValue = "False" },
            Value = "True",
         };
         hideWhilePlayingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
         playButton.Triggers.Add(hideWhilePlayingTrigger);

         var playIcon = new SvgImageSource();
         playIcon.SetValue(SvgImageSource.SourceProperty, "PlayCircle_Filled.svg");
         playIcon.SetValue(SvgImageSource.HeightProperty, 150d);
         playIcon.SetValue(SvgImageSource.WidthProperty, 150d);
         playButton.SetValue(SfButton.ContentProperty, new Image { Source = playIcon });

         var playBehavior = new ItemTemplateButtonBehavior();
         playBehavior.SetBinding(ItemTemplateButtonBehavior.CommandProperty, new Binding("BindingContext.PlayCommand", source: podcastContentPage));
         playButton.Behaviors.Add(playBehavior);
         coverGrid.Children.Add(playButton);
         headerStack.Children.Add(coverGrid);

         var titleLabel = new FixedFontSizeLabel
         {
            Style = (Style)FindStaticResource("Style.Label.Title"),
            Margin = new Thickness(0, 0, 0, 8),
         };
         titleLabel.SetBinding(Label.TextProperty, "Name");
         headerStack.Children.Add(titleLabel);

         var artistLabel = new FixedFontSizeLabel
         {
            Style = (Style)FindStaticResource("Style.Label.Sub"),
            Margin = new Thickness(0, 0, 0, 8),
         };
         artistLabel.SetBinding(Label.TextProperty, "Artist");
         headerStack.Children.Add(artistLabel);

         var lengthLabel = new Label
         {
            Style = (Style)FindStaticResource("Style.Label.Content"),
            Margin = new Thickness(0, 0, 0, 8),
            FontSize = (double)FindStaticResource("Global.Label.Sub.FontSize"),
         };
         lengthLabel.SetBinding(Label.TextProperty, "Length");
         headerStack.Children.Add(lengthLabel);

         var dateSpan = new Span();
         dateSpan.SetBinding(Span.TextProperty, new Binding("Date", stringFormat: "{0:yyyy. MMMM dd.}"));
         var dateLabel = new FixedFontSizeLabel
         {
            Style = (Style)FindStaticResource("Style.Label.Content"),
            Margin = new Thickness(0, 2, 0, 8),
            FontSize = (double)FindStaticResource("Global.Label.Sub.FontSize"),
            FormattedText = new FormattedString { Spans = { dateSpan } },
         };
         Grid.SetColumn(dateLabel, 1);
         headerStack.Children.Add(dateLabel);

         var shareAndFavorites = new ShareAndFavoritesView();
         shareAndFavorites.SetBinding(ShareAndFavoritesView.CanMarkAsFavoriteProperty, "Favorite.CanMarkAsFavorite");
         shareAndFavorites.SetBinding(ShareAndFavoritesView.IsFavoriteProperty, "Favorite.IsFavorite");
         shareAndFavorites.SetBinding(ShareAndFavoritesView.IsFavoriteOperationInProgressProperty, "Favorite.IsFavoriteChangeInProgress");
         shareAndFavorites.SetBinding(ShareAndFavoritesView.FavoriteAddTextProperty, new Binding("FavoritesMarkAsFavorite", source: Common.Constants.Language.Current));
         shareAndFavorites.SetBinding(ShareAndFavoritesView.FavoriteRemoveTextProperty, new Binding("FavoritesMarkAsFavorite", source: Common.Constants.Language.Current));
         shareAndFavorites.SetValue(ShareAndFavoritesView.IsBookmarkProperty, false);
         shareAndFavorites.SetBinding(ShareAndFavoritesView.FavoriteCommandProperty, "Favorite.FavoriteCommand");
         shareAndFavorites.SetBinding(ShareAndFavoritesView.ShareCommandProperty, "ShareCommand");
         headerStack.Children.Add(shareAndFavorites);

         gridVideo = new Grid
         {
            IsVisible = false,
            Margin = new Thickness(0, 16),
            HeightRequest = 0,
         };
         var showYouTubeVideoTrigger = new MultiTrigger(typeof(Grid));
         showYouTubeVideoTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsSelfHostedVideo"), Value = "False" });
         showYouTubeVideoTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("ProcessedYouTubeVideoUrl", converter: nullOrEmptyToVisibilityConverter), Value = "True" });
         showYouTubeVideoTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
         showYouTubeVideoTrigger.Setters.Add(new Setter
         {
            Property = VisualElement.HeightRequestProperty,
            Value = new Binding("Width", converter: sizeByRatioConverter, converterParameter: 0.5625, source: gridVideo),
         });
         gridVideo.Triggers.Add(showYouTubeVideoTrigger);
         var showSelfHostedVideoTrigger = new DataTrigger(typeof(Grid)) { Binding = new Binding("IsSelfHostedVideo"), Value = "True" };
         showSelfHostedVideoTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
         showSelfHostedVideoTrigger.Setters.Add(new Setter
         {
            Property = VisualElement.HeightRequestProperty,
            Value = new Binding("Width", converter: sizeByRatioConverter, converterParameter: 0.5625, source: gridVideo),
         });
         gridVideo.Triggers.Add(showSelfHostedVideoTrigger);

         var selfHostedVideoGrid = new Grid();
         selfHostedVideoGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSelfHostedVideo");

         VideoMediaElement = new Xamarin.CommunityToolkit.UI.Views.MediaElement
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ShowsPlaybackControls = true,
            AutoPlay = false,
         };
         VideoMediaElement.SetBinding(Xamarin.CommunityToolkit.UI.Views.MediaElement.SourceProperty, "ProcessedSelfHostedVideoUrl");
         VideoMediaElement.SetBinding(VisualElement.IsVisibleProperty, new Binding("ProcessedSelfHostedVideoUrl", converter: nullOrEmptyToVisibilityConverter));
         selfHostedVideoGrid.Children.Add(VideoMediaElement);

         var videoLoadingGrid = new Grid
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsVisible = true,
         };
         var hideWhenProcessedTrigger = new MultiTrigger(typeof(Grid));
         hideWhenProcessedTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsVideoProcessed"), Value = "True" });
         hideWhenProcessedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
         videoLoadingGrid.Triggers.Add(hideWhenProcessedTrigger);
         videoLoadingGrid.Children.Add(new LoadingIndicator());
         selfHostedVideoGrid.Children.Add(videoLoadingGrid);
         gridVideo.Children.Add(selfHostedVideoGrid);

         var youTubeWebView = new ClickableWebView
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
         };
         youTubeWebView.SetBinding(WebView.SourceProperty, new Binding("ProcessedYouTubeVideoUrl", converter: stringToVideoUrlConverter));
         gridVideo.Children.Add(youTubeWebView);
         headerStack.Children.Add(gridVideo);

         var descriptionLabel = new FixedFontSizeLabel
         {
            Style = (Style)FindStaticResource("Style.Label.Content"),
            Margin = new Thickness(0, 16, 0, 16),
         };
         descriptionLabel.SetBinding(Label.TextProperty, "Description");
         headerStack.Children.Add(descriptionLabel);

         var pageStack = new StackLayout { Spacing = 0 };
         pageStack.Children.Add(headerStack);

         var loadingIndicator = new LoadingIndicator();
         loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemId", converter: guidNullOrEmptyToVisibilityConverter, converterParameter: true));
         pageStack.Children.Add(loadingIndicator);

         Content = new CustomScrollView { Content = pageStack };
      }

      /// <summary>
      /// Looks up a key in the page's resources first, then in the application's, and returns null
      /// when neither holds it.
      /// </summary>
      private object FindStaticResource(string key)
      {
         if (Resources.TryGetValue(key, out var value))
         {
            return value;
         }

         Application.Current?.Resources?.TryGetValue(key, out value);
         return value;
      }
   }
}
