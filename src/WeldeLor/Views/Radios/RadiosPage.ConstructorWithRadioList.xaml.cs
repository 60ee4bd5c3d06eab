/*
 * Shows a list of radios bound from the view model and hands each tapped item to the view model.
 * The list binding is created when the view activates and disposed when it deactivates.
 * CreatePostItemView builds an item view in code. It takes colors, styles and corner radius from
 * FindResource, which checks the page's resources before the application's. OnIdiom picks sizes
 * per device type.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using WeldeLor.Controls;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.General;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
        public RadiosPage()
        {
            InitializeComponent();

            // The binding is registered with the activation's disposables, so ItemsSource stops
            // following RadioListProperty while the view is inactive.
            this.WhenActivated(disposableRegistration =>
            {
                this.OneWayBind(ViewModel, page => page.ViewModel.RadioListProperty, view => view.RadioList.ItemsSource)
                    .DisposeWith(disposableRegistration);
            });           
        }

        async void OnItemTapped(System.Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // e.ItemData is the tapped list item. Any exception from the view model call is
                // caught here, so it does not leave this async void event handler.
                await ViewModel.ItemTapped(e.ItemData);
            }
            catch (Exception ex)
            {

            }
        }

        View CreatePostItemView()
        {
            // Both rows size to their content. Row 0 holds the image border and the badge in the
            // same cell, so the badge draws over the image. Row 1 holds the name.
            var grid = new Grid { RowSpacing = 8 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var image = new OptimizedCachedImage
            {
                Aspect = Aspect.AspectFill,
                IsOpaque = true,
                DownsampleToViewSize = false
            };
            // Path bindings resolve against each item's BindingContext, so every row shows its own
            // item's Media.
            image.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, "Media");

            var border = new SfBorder
            {
                BackgroundColor = (Color)FindResource("Gray-500"),
                BorderWidth = 0,
                CornerRadius = (Thickness)FindResource("Global.Image.CornerRadius"),
                HasShadow = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = OnIdiom(130, 240, 120),
                WidthRequest = OnIdiom(130, 240, 120),
                Content = image
            };
            grid.Children.Add(border);

            var badge = new SliderItemBadge
            {
                Color = (Color)FindResource("PrimaryColor")
            };
            // The label text comes from the current language object's Video property, not from the
            // item. Visibility comes from the item's IsVideoAssigned.
            badge.SetBinding(SliderItemBadge.LabelProperty, new Binding("Video", source: Common.Constants.Language.Current));
            badge.SetBinding(VisualElement.IsVisibleProperty, "IsVideoAssigned");
            grid.Children.Add(badge);

            var name = new FixedFontSizeLabel
            {
                Margin = new Thickness(0, 0, 0, 8),
                Style = (Style)FindResource("Style.Label.Sub"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = OnIdiom(130, 224, 200)
            };
            // Places the name in row 1, below the image.
            Grid.SetRow(name, 1);
            name.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(name);

            return grid;
        }

        object FindResource(string key)
        {
            // A key in the page's own dictionary takes priority over the same key in the
            // application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        static double OnIdiom(double phone, double tablet, double desktop)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                case TargetIdiom.Desktop:
                    return desktop;
                default:
                    // Other idioms, such as TV or Watch, get -1, which Xamarin.Forms treats as no
                    // size request.
                    return -1;
            }
        }
    }
}
