/*
 * Builds the cells of a discount list by replacing the load function of EmptyListViewDataTemplate.
 * Every cell the template creates gets a two-row grid, with a rounded, shadowed image on top and a
 * one-line centered name below. The image and the label get their values by binding to
 * ClubcardCardSpecialDiscountViewModel property names, so they resolve against whatever binding
 * context the list gives each cell.
 */
using System.Reactive;
using System.Reactive.Linq;
using FFImageLoading.Forms;
using WeldeLor.Controls;
using WeldeLor.ViewModels.Clubcard;
using ReactiveUI;
using ReactiveUI.XamForms;
using Syncfusion.DataSource;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Common;
using WeldeLor.ViewModels;
using WeldeLor.Views.General;
using Common.ViewModels.Clubcard;

namespace WeldeLor.Views.Clubcard
{
    public partial class ClubcardPage : ReactiveContentView<ClubcardPageViewModel>
    {
        /// <summary>
        /// Sets LoadTemplate through the Xamarin.Forms internal IDataTemplate interface. The lambda
        /// runs each time a cell is created, so no two cells share controls.
        /// </summary>
        private void SetEmptyListViewDataTemplate()
        {
            ((Xamarin.Forms.Internals.IDataTemplate)EmptyListViewDataTemplate).LoadTemplate = () =>
            {
                var gridLayout = new Grid
                {
                    RowSpacing = 2,
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            // The first row's height matches the image size for each idiom, for
                            // example 130 on a phone for a 130 by 130 image. The second row is
                            // fixed at 40 for the name label.
                            Height = new OnIdiom<GridLength>
                            {
                                Phone = 130,
                                Tablet = 240,
                                Desktop = 120
                            }
                        },
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") },
                    },
                };

                var image = new OptimizedCachedImage
                {
                    HeightRequest = new OnIdiom<double>
                    {
                        Phone = 130,
                        Tablet = 240,
                        Desktop = 120
                    },
                    WidthRequest = new OnIdiom<double>
                    {
                        Phone = 130,
                        Tablet = 240,
                        Desktop = 120
                    },
                    Aspect = Aspect.AspectFill,
                    IsOpaque = true,
                    DownsampleToViewSize = false
                };
                image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, nameof(ClubcardCardSpecialDiscountViewModel.MediaMobile));
                // Transformations is bound OneTime, so it is read when the binding context is set
                // and later changes to it are not picked up.
                image.SetBinding(CachedImage.TransformationsProperty, nameof(ClubcardCardSpecialDiscountViewModel.Transformations), BindingMode.OneTime);

                // This resource lookup and the label's style lookup are cast directly, so the keys
                // must exist in the application resources and hold a Thickness and a Style value.
                var border = new SfBorder
                {
                    BorderWidth = 0,
                    CornerRadius = (Thickness)Application.Current.Resources["Global.Image.CornerRadius"],
                    HasShadow = true,
                    Content = image
                };


                gridLayout.Children.Add(border);

                var labelName = new FixedFontSizeLabel
                {
                    Margin = new Thickness(0, 5, 0, 8),
                    Style = (Style)Application.Current.Resources["Style.Label.Sub"],
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    WidthRequest = new OnIdiom<double>
                    {
                        Phone = 130,
                        Tablet = 224,
                        Desktop = 200
                    }
                };
                // Places the label in row 1, below the border, which stays in the default row 0.
                Grid.SetRow(labelName, 1);
                labelName.SetBinding(Label.TextProperty, nameof(ClubcardCardSpecialDiscountViewModel.Name));

                gridLayout.Children.Add(labelName);
                return new ViewCell { View = gridLayout };
            };
        }
    }
}
