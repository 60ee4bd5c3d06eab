/*
 * Starts the app: it turns on analytics and crash reporting, registers a license and the UI
 * libraries, builds a shared text-field style from the app resources, then chooses the first page
 * from a stored startup count and the login state. Services come from ViewModelLocator, and
 * startup throws when the authorization or settings service cannot be resolved. The count is read
 * before the page is chosen and written back afterwards, so each launch decides with the value
 * stored by the launch before. Push topic registration and the connectivity watcher start last,
 * whichever page is shown.
 */
using Common.Enumerators.Authenticated;
using Common.Models.General;
using FFImageLoading;
using FFImageLoading.Forms;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using WeldeLor.Constants;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.Services;
using WeldeLor.Models;
using WeldeLor.Services;
using WeldeLor.ViewModels;
using WeldeLor.Views;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.General;
using WeldeLor.Views.OnBoarding;
using Plugin.FirebasePushNotification;
using ReactiveUI;
using Syncfusion.Licensing;
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace WeldeLor
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            // Started first, so the analytics and crash services are running for the rest of
            // startup.
            Microsoft.AppCenter.AppCenter.Start("ios=YOUR_IOS_APP_SECRET;" +
                   "android=YOUR_ANDROID_APP_SECRET",
                   typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            // Registered before InitializeComponent loads any XAML.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Loads App.xaml, whose resources AddMaterialTextFieldDesign reads further down, so
            // this must come before that call.
            InitializeComponent();

            // Material.Init takes the application instance; the text-field style is added right
            // after it.
            global::XF.Material.Forms.Material.Init(this);
            AddMaterialTextFieldDesign();

            // Sets up the SVG image source and the Sharpnado tab, shadow and frame libraries, with
            // their logging turned off.
            Xamarin.Forms.Svg.SvgImageSource.RegisterAssembly();
            Sharpnado.Tabs.Initializer.Initialize(loggerEnable: false, useDebugLogger: false);
            Sharpnado.Shades.Initializer.Initialize(loggerEnable: false, useDebugLogger: false);
            Sharpnado.MaterialFrame.Initializer.Initialize(loggerEnable: false, useDebugLogger: false);

            // Affects Android only: the window resizes when the soft keyboard opens, so input
            // fields lower on the screen can stay in view.
            Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                            .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

            // A null from the locator is turned into an ArgumentNullException, so startup stops at
            // once instead of failing later at the first use.
            var authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>()
                ?? throw new ArgumentNullException(nameof(IAuthorizationService));

            var settingsService = ViewModelLocator.ResolveService<ISettingsService>()
                ?? throw new ArgumentNullException(nameof(ISettingsService));


            // The result of this Try call drives the page choice; startupCount carries the stored
            // number of earlier launches when one was read.
            var isFirstStartup = settingsService.TryGetSettings(SettingsKey.StartupCount, out int startupCount);

            // Blocks the constructor until the async login check returns.
            var isUserLoggedIn = authorizationService.IsLoggedInAsync().GetAwaiter().GetResult();

            // Check if it is the first startup
            if (!isFirstStartup && !isUserLoggedIn)
            {
                // Only when no stored count was read and no user is logged in.
                MainPage = new NavigationPage(new OnBoardingPage());
                // The walkthrough stands over the onboarding page: Next on its last slide pops it.
                MainPage.Navigation.PushAsync(new OnBoardingAnimationPage(), false);
            }
            else
            {
                // Any logged-in user falls through to the StartPage in the inner else below.
                if (isFirstStartup && !isUserLoggedIn)
                {
                    // Example with the count written back below: launches reading 1 and 2 open
                    // StartPage, 3 opens authentication, 4 and 5 StartPage, 6 authentication, and
                    // so on up to 15. Once 16 is stored it no longer grows, so every later launch
                    // without a login opens authentication.
                    if (startupCount % 3 == 0
                                        || startupCount > 15)
                    {
                        MainPage = new NavigationPage(new AuthenticationPage());
                        // The request is published only after the page has been created, with the
                        // Enter state passed as an int.
                        MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs((int)EUserRequestState.Enter));
                    }
                    else
                    {
                        // The start page takes its view model from the locator, with no null check
                        // here.
                        MainPage = new NavigationPage(new StartPage
                        {
                            BindingContext = ViewModelLocator.ResolveService<StartPageViewModel>()
                        });
                    }
                }
                else
                {
                    MainPage = new NavigationPage(new StartPage
                    {
                        BindingContext = ViewModelLocator.ResolveService<StartPageViewModel>()
                    });
                }
            }


            // The count grows only while it is at most 15, so the stored value stops at 16 and the
            // over-15 branch above then applies on every launch.
            if (startupCount <=15)
            {
                startupCount += 1;
                settingsService.TrySetSettings(SettingsKey.StartupCount, startupCount);
            }

            // Runs on every launch, whatever page was chosen.
            NotificationService.Current.RegisterForPushNotificationTopics();

            // Nothing else asks for the connectivity watcher, so it is created here to listen from the start.
            _ = ViewModelLocator.ResolveService<IConnectivityService>();
        }

        /// <summary>
        /// No work is done on start, sleep or resume; all startup runs in the constructor.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        /// <summary>
        /// Builds one style for MaterialTextField from four app resources and stores it under
        /// "MaterialTextFieldStyle". If any of the four keys is missing, no style is added at all.
        /// </summary>
        public void AddMaterialTextFieldDesign()
        {
            // The && chain stops at the first missing key, so the later lookups run only when the
            // earlier ones succeed.
            if (Application.Current.Resources.TryGetValue("Oxygen-Regular", out var OxygenRegularFamily)
                && Application.Current.Resources.TryGetValue("Red", out var redColor)
                && Application.Current.Resources.TryGetValue("PrimaryDarkerColor", out var primaryDarkerColor)
                && Application.Current.Resources.TryGetValue("PrimaryDarkColor", out var primaryDarkColor))
            {
                //Setting New Style

                Style MaterialTextFieldStyle = new Style(typeof(XF.Material.Forms.UI.MaterialTextField))
                {
                    Setters =
                    {
                                new Setter
                                {
                                    // The underline is always shown and animated, the font comes
                                    // from the Oxygen-Regular resource, the backgrounds are
                                    // transparent, and the text, placeholder and tint use
                                    // PrimaryDarkerColor while the underline uses
                                    // PrimaryDarkColor. Text size is 16, there is no horizontal
                                    // padding, and the return key reads Next.
                                    Property = XF.Material.Forms.UI.MaterialTextField.AlwaysShowUnderlineProperty,
                                    Value = true
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.ShouldAnimateUnderlineProperty,
                                    Value = true
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.HelperTextFontFamilyProperty,
                                    Value = OxygenRegularFamily
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.PlaceholderFontFamilyProperty,
                                    Value = OxygenRegularFamily
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.TextFontFamilyProperty,
                                    Value = OxygenRegularFamily
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.ErrorColorProperty,
                                    Value = redColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.BackgroundColorProperty,
                                    Value = Color.Transparent
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.CardBackgroundColorProperty,
                                    Value = Color.Transparent
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.PlaceholderColorProperty,
                                    Value = primaryDarkerColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.FloatingPlaceholderColorProperty,
                                    Value = primaryDarkerColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.TextColorProperty,
                                    Value = primaryDarkerColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.TintColorProperty,
                                    Value = primaryDarkerColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.UnderlineColorProperty,
                                    Value = primaryDarkColor
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.TextFontSizeProperty,
                                    Value = 16
                                },
                                new Setter
                                {
                                     Property = XF.Material.Forms.UI.MaterialTextField.VerticalOptionsProperty,
                                     Value = LayoutOptions.Start
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.HorizontalPaddingProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = XF.Material.Forms.UI.MaterialTextField.ReturnTypeProperty,
                                    Value = ReturnType.Next
                                },
                    }
                };
                // ResourceDictionary.Add throws when the key already exists, so running this
                // method a second time in the same application fails here.
                Application.Current.Resources.Add("MaterialTextFieldStyle", MaterialTextFieldStyle);
            }
        }
    }
}
