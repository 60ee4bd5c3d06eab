/*
 * Builds, in code, the item template for the featured-story carousel of the post page: a shadowed
 * card holding an image with a video badge, a one-line title, the author, and a date and
 * reading-time line. Each item's bindings resolve against the story object the template is applied
 * to. Tapping a card runs the command found on the binding context of the element named "Rotator",
 * with the story itself as parameter. Styles, colors, font sizes and the converter come from
 * LookupStaticResource, which prefers the page's own resources over the application's.
 */
using Common.Constants;
using Common.Models.General;
using Common.ViewModels.General;
using WeldeLor.Controls;
using WeldeLor.Helpers;
using Syncfusion.XForms.Cards;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    public partial class PostPage : Controls.InfiniteScrollContentPage<ViewModels.General.PostPageViewModel>
    {
        /// <summary>
        /// Being an expression-bodied property, each read returns a new DataTemplate, and the
        /// factory lambda runs again for every item view it creates.
        /// </summary>
        private DataTemplate FeatureStoryItemTemplate => new DataTemplate(() =>
        {
            var contentLayout = new StackLayout { Spacing = 0 };

            var tapGesture = new TapGestureRecognizer();
            // The command comes from the binding context of the "Rotator" element, not from the
            // item, because the item's binding context is the story.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.FeatureStoriesCommand", source: this.FindByName<object>("Rotator")));
            // "." binds to the whole story object, so the command receives the tapped item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            contentLayout.GestureRecognizers.Add(tapGesture);

            var mediaGrid = new Grid();

            var image = new OptimizedCachedImage
            {
                Aspect = Aspect.AspectFill,
                IsOpaque = true
            };
            image.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
            image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, new Binding("Media"));
            // Phones get a 140-unit image; every other idiom gets 280.
            image.HeightRequest = Device.Idiom == TargetIdiom.Phone ? 140d : 280d;
            image.DownsampleToViewSize = false;
            mediaGrid.Children.Add(image);

            var videoBadge = new SliderItemBadge();
            videoBadge.SetBinding(SliderItemBadge.LabelProperty, new Binding("Video", source: Language.Current));
            // Read once when the view is built, so a later change to PrimaryColor is not picked
            // up, unlike the SetDynamicResource colors.
            videoBadge.Color = (Color)LookupStaticResource("PrimaryColor");
            videoBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVideoAssigned"));
            mediaGrid.Children.Add(videoBadge);

            contentLayout.Children.Add(mediaGrid);

            var titleLabel = new FixedFontSizeLabel();
            titleLabel.SetValue(RTLHelper.MarginProperty, new Thickness(16, 16, 0, 8));
            titleLabel.Style = (Style)LookupStaticResource("Style.Label.List");
            titleLabel.MaxLines = 1;
            titleLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            contentLayout.Children.Add(titleLabel);

            var authorLabel = new FixedFontSizeLabel();
            authorLabel.SetValue(RTLHelper.MarginProperty, new Thickness(16, 0, 0, 0));
            authorLabel.Style = (Style)LookupStaticResource("Style.Label.Sub");
            authorLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            authorLabel.VerticalOptions = LayoutOptions.End;
            authorLabel.SetBinding(Label.TextProperty, new Binding("Author"));
            contentLayout.Children.Add(authorLabel);

            var detailsLabel = new FixedFontSizeLabel { Margin = new Thickness(16, 2, 16, 16) };
            detailsLabel.Style = (Style)LookupStaticResource("Style.Label.Sub");
            detailsLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var details = new FormattedString();

            var dateSpan = new Span();
            // Formats the date as the month name and a two-digit day, such as "March 05" in
            // English.
            dateSpan.SetBinding(Span.TextProperty, new Binding("Date", stringFormat: "{0:MMMM dd}"));
            dateSpan.FontSize = (double)LookupStaticResource("Global.Label.Sub.FontSize");
            details.Spans.Add(dateSpan);

            var separatorSpan = new Span { Text = " | " };
            separatorSpan.FontSize = (double)LookupStaticResource("Global.Label.Sub.FontSize");
            details.Spans.Add(separatorSpan);

            var readingTimeSpan = new Span();
            // The converter, taken from resources, turns AverageReadingTime into the text shown
            // after the separator.
            readingTimeSpan.SetBinding(Span.TextProperty, new Binding("AverageReadingTime",
                converter: (IValueConverter)LookupStaticResource("timeSpanToReadTimeConverter")));
            readingTimeSpan.FontSize = (double)LookupStaticResource("Global.Label.Sub.FontSize");
            details.Spans.Add(readingTimeSpan);

            detailsLabel.FormattedText = details;
            contentLayout.Children.Add(detailsLabel);

            var card = new SfCardView();
            card.SetValue(SfCardView.CornerRadiusProperty, new Thickness(4));
            card.SetValue(SfCardView.HasShadowProperty, true);
            card.SetValue(SfCardView.ContentProperty, contentLayout);

            var root = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            root.Children.Add(card);
            return root;
        });

        /// <summary>
        /// Checks the page's resources first, then the application's; that indexer throws if the
        /// key exists in neither place.
        /// </summary>
        private object LookupStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
