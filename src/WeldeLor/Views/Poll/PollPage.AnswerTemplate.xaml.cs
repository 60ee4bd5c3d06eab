/*
 * Builds in code the item template for one poll answer row. Each row is a three-column grid: an
 * image button, the answer name, and a round check mark. Bindings with `source: this` resolve
 * against the page, so they reach the page view model's commands and its active answer id. Plain
 * bindings resolve against the answer item the template is applied to. Resource lookups go through
 * `GetStaticResource`, which checks the page's dictionary before the application's.
 */
using Common.ViewModels.Poll;
using WeldeLor.Behaviors;
using WeldeLor.Controls;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI;
using ReactiveUI.XamForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Svg;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Poll 
{
    public partial class PollPage : ReactiveContentView<PollPageViewModel> 
    {
        private object GetStaticResource(string key)
        {
            // The page's own dictionary is searched first, so a key defined there wins over an
            // application-wide key with the same name.
            if (Resources.TryGetValue(key, out var value))
                return value;

            // If the key is in neither dictionary, the indexer throws instead of returning null.
            // The casts at each call site assume the stored value has the expected type.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreatePollAnswerTemplate()
        {
            // The factory runs once for each item the list realizes, so each row gets its own
            // controls. The row's BindingContext is that answer item.
            return new DataTemplate(() =>
            {
                var answerGrid = new Grid
                {
                    ColumnSpacing = 16,
                    HeightRequest = 110
                };
                answerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                // On UWP the middle column sizes to the label's content. On other platforms it
                // takes whatever width is left between the fixed 120 and 40 columns.
                answerGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = Device.RuntimePlatform == Device.UWP ? GridLength.Auto : GridLength.Star
                });
                answerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var tapGesture = new TapGestureRecognizer();
                // Because the source is the page, this path reaches `PollAnswerSelectedCommand` on
                // the page's view model. The `"."` parameter binding hands the command the whole
                // answer item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.PollAnswerSelectedCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                answerGrid.GestureRecognizers.Add(tapGesture);

                var imageBorder = new SfBorder
                {
                    BorderWidth = 0,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 120,
                    WidthRequest = 120
                };
                // Dynamic resources are used here so the background and corner radius follow later
                // changes to those resource values.
                imageBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-500");
                imageBorder.SetDynamicResource(SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");

                var answerButton = new SfButton
                {
                    Style = (Style)GetStaticResource("ButtonIconStyle")
                };
                // The button passes the answer item as its parameter. Its behavior is wired to the
                // page's `ChildElement`, `ParentElement` and `ItemSelectedCommand`, which is
                // separate from the row's tap command.
                answerButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));

                var buttonBehavior = new ItemTemplateButtonBehavior();
                buttonBehavior.SetBinding(ItemTemplateButtonBehavior.ChildElementProperty,
                    new Binding("ChildElement", source: this));
                buttonBehavior.SetBinding(ItemTemplateButtonBehavior.CommandProperty,
                    new Binding("BindingContext.ItemSelectedCommand", source: this));
                buttonBehavior.SetBinding(ItemTemplateButtonBehavior.ParentElementProperty,
                    new Binding("ParentElement", source: this));
                answerButton.Behaviors.Add(buttonBehavior);

                var buttonContent = new Grid();

                // `AspectFill` fills the 120×120 box and crops whatever overflows.
                // `DownsampleToViewSize` is turned off for this image.
                var answerImage = new OptimizedCachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 120,
                    WidthRequest = 120,
                    DownsampleToViewSize = false
                };
                answerImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-500");
                answerImage.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty,
                    new Binding(nameof(PollAnswerViewModel.ImageUrl)));
                buttonContent.Children.Add(answerImage);

                // `buttonContent` is a grid with no rows or columns defined, so this 30×30 icon
                // shares cell 0,0 with the image. Its End alignment places it over the image's
                // bottom-right corner.
                var postImage = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    IsOpaque = true
                };
                // The icon's visibility comes from the answer's `PostId`, run through the named
                // converter.
                postImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(nameof(PollAnswerViewModel.PostId),
                        converter: (IValueConverter)GetStaticResource("GuidNullOrEmptyToVisibilityConverter")));
                var moreIcon = new SvgImageSource();
                moreIcon.SetValue(SvgImageSource.SourceProperty, "more_circle.svg");
                postImage.Source = moreIcon;
                buttonContent.Children.Add(postImage);

                answerButton.Content = buttonContent;
                imageBorder.Content = answerButton;
                answerGrid.Children.Add(imageBorder);

                var nameLabel = new FixedFontSizeLabel
                {
                    Style = (Style)GetStaticResource("Style.Label.List"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Only the label and the check border set a column. The image border stays in
                // column 0 by default.
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(PollAnswerViewModel.Name)));
                answerGrid.Children.Add(nameLabel);

                var checkBorder = new SfBorder
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent,
                    BorderColor = (Color)GetStaticResource("PrimaryColor"),
                    BorderWidth = 1,
                    CornerRadius = new Thickness(40),
                    HasShadow = true,
                    HeightRequest = 40,
                    WidthRequest = 40
                };
                Grid.SetColumn(checkBorder, 2);

                var checkImage = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };

                // Compares the page's `ActiveQuestionAnswerId` with this item's `Id`. The first
                // binding reads from the page and the second from the answer item.
                var activeAnswerBinding = new MultiBinding
                {
                    Converter = (IMultiValueConverter)GetStaticResource("IsEqualConverter"),
                    Bindings =
                    {
                        new Binding("BindingContext.Loader.Result.ActiveQuestionAnswerId", BindingMode.OneWay, source: this),
                        new Binding("Id", BindingMode.OneWay)
                    }
                };
                // The converter's result is compared with the string `"True"`. When they match,
                // the hidden check image is made visible. When the condition stops holding, the
                // trigger restores `IsVisible` to false, so only the active answer shows a check.
                var activeAnswerTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = activeAnswerBinding,
                    Value = "True",
                    Setters =
                    {
                        new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
                    }
                };
                checkImage.Triggers.Add(activeAnswerTrigger);

                var checkIcon = new SvgImageSource();
                checkIcon.SetValue(SvgImageSource.SourceProperty, "Checkmark.svg");
                // The check icon is tinted with `PrimaryColor`, the same color as the circle's
                // border.
                checkIcon.Color = (Color)GetStaticResource("PrimaryColor");
                checkIcon.Width = 40;
                checkImage.Source = checkIcon;

                checkBorder.Content = checkImage;
                answerGrid.Children.Add(checkBorder);

                // This grid is the root view handed back to the list for the row.
                return answerGrid;
            });
        }
    }
}
