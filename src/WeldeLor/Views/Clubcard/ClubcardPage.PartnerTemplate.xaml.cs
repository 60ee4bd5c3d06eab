/*
 * Builds the row template for the clubcard partner list. Each row is a ViewCell holding a
 * three-column grid: a shadowed logo on the left, and the partner's name, address and discount
 * view stacked in the middle column. Tapping anywhere on the grid sends the row's partner item to
 * PartnerSelectedCommand. Most bindings resolve against that partner item. The command and the
 * level info instead reach back to the BindingContext of the partners element and of the page.
 */
using Common.Constants;
using WeldeLor.Helpers;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Clubcard;
using ReactiveUI;
using Syncfusion.XForms.Buttons;
using System.Reactive.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Clubcard
{
    public partial class ClubcardPage
    {

        #region Private methods

        /// <summary>
        /// Load data template for card
        /// </summary>
        /// <returns></returns>
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time a row is created, so every row gets its own grid,
            // recognizer and bindings. Rows share only the application resources they read.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = (OnIdiom<Thickness>)Application.Current.Resources["Header.Page.Main.Item.Padding"],
                    ColumnSpacing = 16,
                    HeightRequest = 110,
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = Device.RuntimePlatform == Device.UWP ? GridLength.Auto : new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(20) }
                    }
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                // A row's BindingContext is the partner item, which does not carry the command, so
                // the command is bound through the partners element. The "." binding then passes
                // the tapped item itself as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PartnerSelectedCommand", source: partners));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var wrapperBorder = new Syncfusion.XForms.Border.SfBorder
                {
                    BorderWidth = 0,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 95,
                    WidthRequest = 95
                };
                // The border stays in column 0 and spans the rows, so the 95-unit logo is centred
                // beside all the text rows.
                Grid.SetRowSpan(wrapperBorder, 4);
                wrapperBorder.SetDynamicResource(Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty, "Gray-500");
                wrapperBorder.SetDynamicResource(Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, "Global.Image.CornerRadius");

                var image = new Controls.OptimizedCachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 95,
                    WidthRequest = 95,
                    DownsampleToViewSize = false
                };
                image.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-500");

                image.SetBinding(Controls.OptimizedCachedImage.SourceToOptimizeProperty, new Binding("Media")); // Partner logo

                wrapperBorder.Content = image;
                grid.Children.Add(wrapperBorder);

                // MaxLines 1 keeps the name on a single line, since row 0 is auto-sized and would
                // otherwise grow with a long name.
                var labelName = new Controls.FixedFontSizeLabel { Style = Application.Current.Resources["Style.Label.List"] as Style, MaxLines = 1, Margin = new Thickness(0, 8, 0, 0) };
                Grid.SetColumn(labelName, 1);
                labelName.SetBinding(Label.TextProperty, new Binding("Name")); // Partner name
                grid.Children.Add(labelName);

                // The address sits in the star-sized row, which gets the height left within the
                // 110 request after the auto-sized name row and the fixed 20-unit discount row.
                var labelContent = new Controls.FixedFontSizeLabel { Style = Application.Current.Resources["Style.Label.Sub"] as Style, Margin = new Thickness(0, 8, 0, 8) };
                Grid.SetRow(labelContent, 1);
                Grid.SetColumn(labelContent, 1);
                labelContent.SetBinding(Label.TextProperty, new Binding("AddressContent")); // Partner address
                // These values are set locally after Style is assigned, so they override whatever
                // the list sub-style sets for font, colour and size.
                labelContent.FontFamily = Application.Current.Resources["Oxygen-Light"] as string;
                labelContent.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                labelContent.FontSize = 9;
                grid.Children.Add(labelContent);

                var clubcardDiscountView = new ClubcardDiscountView { Margin = new Thickness(0, 0, 0, 8) };
                Grid.SetRow(clubcardDiscountView, 2);
                Grid.SetColumn(clubcardDiscountView, 1);
                clubcardDiscountView.SetBinding(ClubcardDiscountView.DiscountByLevelProperty, new Binding("DiscountByLevel"));
                // Discount values come from each partner item. The level table is bound with the
                // page as its source, so every row reads the same Loader.Result.LevelInfoByLevel
                // from the page's view model.
                clubcardDiscountView.SetBinding(ClubcardDiscountView.LevelInfoByLevelProperty, new Binding("BindingContext.Loader.Result.LevelInfoByLevel", source: this));
                grid.Children.Add(clubcardDiscountView);

                return new ViewCell { View = grid };
            });
        }
        #endregion
    }
}
