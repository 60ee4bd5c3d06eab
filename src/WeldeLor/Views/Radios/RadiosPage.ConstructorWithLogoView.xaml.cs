/*
 * Logs an analytics event naming the page type when the page is built, then loads the XAML layout.
 * On every platform except Android, it removes the triggers on the radio item template. A static
 * helper builds a fixed-size logo image bound to the LogoUrl of the RadioViewModel in its binding
 * context.
 */
using Common.ViewModels.Radios;
using WeldeLor.Controls;
using WeldeLor.ViewModels.Radios;
using Plugin.FirebaseAnalytics;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
        public RadiosPage()
        {
            // GetType().Name gives the runtime type, so this content type reads "Page -
            // RadiosPage" unless a subclass is created.
            CrossFirebaseAnalytics.Current.Analytics.LogEvent("SelectContent", new Plugin.FirebaseAnalytics.Parameter[] {
                new Plugin.FirebaseAnalytics.Parameter(Plugin.FirebaseAnalytics.FirebaseAnalytics.Param.ContentType, "Page - " + GetType().Name)});
            // This must run before RadiosDataTemplate is touched, because the XAML loader is what
            // sets that field.
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
            }
            else
            {
                // Clearing here means the template's triggers only ever apply on Android.
                RadiosDataTemplate.Triggers.Clear();
            }
        }

        private static View CreateRadioLogo()
        {
            var logo = new OptimizedCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 95d,
                WidthRequest = 95d,
                IsOpaque = true,
                Aspect = Aspect.AspectFill
            };
            // The path is resolved against the image's BindingContext, so this expects a
            // RadioViewModel item.
            logo.SetBinding(OptimizedCachedImage.SourceToOptimizeProperty, nameof(RadioViewModel.LogoUrl));
            logo.DownsampleToViewSize = false;
            return logo;
        }
    }
}
