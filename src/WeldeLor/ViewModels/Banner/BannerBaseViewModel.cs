/*
 * Runs one banner slot. It loads the banner scheduled for a fixed position from the banner
 * service, picks the asset that fits the current layout size, and handles clicks and the options
 * menu. Two service events keep the slot current: a layout change updates LayoutSize and so the
 * chosen asset, and a banner change for the same position reloads the banner. Assigning Banner
 * resets the registered and closed flags, so every load starts from a fresh state. A click either
 * registers the user through a placeholder URL, sends a user without user data to onboarding, or
 * opens the target URL in the system launcher, and failures are reported to App Center Crashes
 * instead of reaching the caller.
 */
namespace WeldeLor.ViewModels.Banner
{
    using Common.Constants;
    using Common.Enumerators.Banners;
    using Common.Models.General;
    using Common.ViewModels.Banner;
    using WeldeLor.Interfaces.Services;
    using WeldeLor.Helpers;
    using Microsoft.AppCenter.Crashes;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using Newtonsoft.Json;
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Xamarin.CommunityToolkit.ObjectModel;
    using Xamarin.Forms;
    using Xamarin.Essentials;
    using WeldeLor.Views.OnBoarding;

    /// <summary>
    /// Derived view models only fix the position passed to the base constructor; all banner
    /// behaviour lives in this class.
    /// </summary>
    public class BannerBaseViewModel : ReactiveViewModelBase
    {
        #region Private Fields

        private readonly IAuthorizationService authorizationService;
        private readonly IBannerService bannerService;
        private readonly IDisplayService displayService;
        /// <summary>
        /// Null until a layout size arrives; while null, BannerAsset falls back to the smallest
        /// asset.
        /// </summary>
        private BannerLayoutSize? layoutSize;
        private BannerScheduleViewModel banner;
        /// <summary>
        /// Set after a successful special-link request, so a second click shows the
        /// already-registered message instead of sending the request again.
        /// </summary>
        private bool isRegistered;
        /// <summary>
        /// True after the user hides the banner; cleared again whenever a new Banner is assigned.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// Created lazily by the property below, so each instance keeps a single command object.
        /// </summary>
        private IAsyncCommand bannerClickCommand;

        private IAsyncCommand openOptionsMenuCommand;

        #endregion

        #region Public Properties

        public BannerPosition DesiredPosition { get; }

        public BannerLayoutSize? LayoutSize
        {
            get => this.layoutSize;
            set
            {
                this.RaiseAndSetIfChanged(ref this.layoutSize, value);
                // BannerAsset is computed from the layout size, so bindings to it are refreshed
                // here as well.
                this.RaisePropertyChanged(nameof(this.BannerAsset));
            }
        }

        public BannerScheduleViewModel Banner
        {
            get => this.banner;
            set
            {
                this.RaiseAndSetIfChanged(ref this.banner, value);

                // BannerAsset and IsSpecialLink are computed from the banner and have no setters,
                // so their change notifications are raised by hand.
                this.RaisePropertyChanged(nameof(this.BannerAsset));
                this.RaisePropertyChanged(nameof(this.IsSpecialLink));

                // A newly assigned banner, including null, starts unregistered and not closed.
                this.IsRegistered = false;
                this.IsClosed = false;
            }
        }

        public BannerContentAssetViewModel BannerAsset
        {
            get
            {
                if (this.LayoutSize != null)
                {
                    // Picks the smallest asset that is not below the layout. With assets of sizes
                    // 1, 2 and 3, a layout of 2 gives 2, while a layout of 4 matches nothing and
                    // falls through to the largest asset, 3.
                    var currentLayoutHighestPossibleRes = this.Banner
                        ?.Content
                        .Assets
                        .OrderBy(p => p.AssetSize)
                        .FirstOrDefault(asset => asset.AssetSize >= this.LayoutSize);

                    // No asset is large enough for the layout, so the biggest one available is
                    // used instead.
                    if (currentLayoutHighestPossibleRes == null)
                    {
                        return this.Banner
                            ?.Content
                            .Assets
                            .OrderByDescending(p => p.AssetSize)
                            ?.FirstOrDefault();
                    }

                    return currentLayoutHighestPossibleRes;
                }

                // Without a known layout size the smallest asset is returned; a null Banner yields
                // null in every branch.
                return this.Banner
                    ?.Content
                    .Assets
                    .OrderBy(p => p.AssetSize)
                    ?.FirstOrDefault();
            }
        }

        /// <summary>
        /// A target URL holding either placeholder depends on the user's data and is requested in
        /// the background rather than opened in the launcher.
        /// </summary>
        public bool IsSpecialLink => this.Banner?.Content.TargetUrl?.Contains("{BannerId}") == true
            || this.Banner?.Content.TargetUrl?.Contains("{UserId}") == true;

        public bool IsRegistered
        {
            get => this.isRegistered;
            set => this.RaiseAndSetIfChanged(ref this.isRegistered, value);
        }

        public bool IsClosed
        {
            get => this.isClosed;
            set => this.RaiseAndSetIfChanged(ref this.isClosed, value);
        }

        /// <summary>
        /// Gets the command that the user can use when clicking the banner image.
        /// </summary>
        public IAsyncCommand BannerClickCommand => this.bannerClickCommand ??= new AsyncCommand(this.OnBannerClickAsync);

        /// <summary>
        /// Gets the command that the user can use when opening the options menu of the banner.
        /// </summary>
        public IAsyncCommand OpenOptionsMenuCommand => this.openOptionsMenuCommand ??= new AsyncCommand(this.OpenOptionsMenuAsync);

        #endregion

        #region Constructors

        public BannerBaseViewModel(BannerPosition desiredPosition)
        {
            // Services come from the locator, which lets the derived view models use parameterless
            // constructors.
            this.authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
            this.bannerService = ViewModelLocator.ResolveService<IBannerService>();
            this.displayService = ViewModelLocator.ResolveService<IDisplayService>();

            // Handlers are attached before NotifyLayoutSize, so any LayoutChanged it raises
            // already reaches this instance.
            this.displayService.LayoutChanged += this.BannerService_OnLayoutChanged;
            this.bannerService.OnBannerChanged += this.BannerService_OnBannerChanged;

            this.displayService.NotifyLayoutSize();

            // DesiredPosition must be set before LoadBannerAsync runs, because the load reads it.
            this.DesiredPosition = desiredPosition;

            // The load is not awaited; a fault is only reported to Crashes, so construction never
            // fails because of it.
            this.LoadBannerAsync().ContinueWith(p =>
            {
                if (p.Exception != null)
                {
                    var properties = new Dictionary<string, string>
                    {
                        { nameof(BannerBaseViewModel), nameof(this.Banner.Id) }
                    };

                    Crashes.TrackError(p.Exception, properties);
                }
            });
        }

        ~BannerBaseViewModel()
        {
            this.bannerService.OnBannerChanged -= this.BannerService_OnBannerChanged;
            this.displayService.LayoutChanged -= this.BannerService_OnLayoutChanged;
        }

        #endregion
        public async Task LoadBannerAsync()
        {
            // Assigning Banner resets IsRegistered and IsClosed and refreshes the asset bindings.
            this.Banner = await this.bannerService.GetBannerByPositionAsync(this.DesiredPosition);

            // Only a banner that was actually found is counted as displayed.
            if (this.Banner != null)
            {
                await this.bannerService.MarkBannerAsDisplayedAsync(this.Banner.Id);
            }
        }

        private async Task OnBannerClickAsync()
        {
            try
            {
                // Special links are registration requests tied to the user returned by the
                // authorization service.
                if (this.IsSpecialLink)
                {
                    var userData = await this.authorizationService.GetUserBasicDataAsync();

                    // A user with data who already registered from this banner only gets an info
                    // message.
                    if (this.IsRegistered && userData.HasValue)
                    {
                        await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MarketingPromotionErrorAlreadyRegistered);
                    }
                    else if (this.IsSpecialLink && userData.HasValue)
                    {
                        // Each placeholder is replaced before the request: "{BannerId}" by the
                        // banner's Id and "{UserId}" by the user's UserId.
                        var parameterReplacedUrl = this.Banner?.Content.TargetUrl
                         ?.Replace("{BannerId}", this.Banner.Id.ToString())
                         ?.Replace("{UserId}", userData.Value.UserId);

                        if (!string.IsNullOrWhiteSpace(parameterReplacedUrl))
                        {
                            try
                            {
                                var httpClient = new HttpClient();

                                var response = await httpClient.GetAsync(parameterReplacedUrl);

                                // Only a success status marks the user as registered; any other
                                // status shows the generic error.
                                if (response.IsSuccessStatusCode)
                                {
                                    this.IsRegistered = true;
                                    await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MarketingPromotionInfoBannerRegistered);
                                }
                                else
                                {
                                    await SnackBarHelper.DisplayErrorSnackBarAsync(Language.Current.MarketingPromotionErrorUnknown);
                                }
                            }
                            catch (Exception ex)
                            {
                                await SnackBarHelper.DisplayErrorSnackBarAsync(Language.Current.MarketingPromotionErrorUnknown);
                                // The wrapped exception is caught by the outer handler and
                                // reported to Crashes, after the user has already seen the error
                                // snackbar.
                                throw new Exception("There was an error while fetching special link.", ex);
                            }
                        }
                    }
                    else if (!userData.HasValue)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new OnBoardingPromotionPage());
                    }
                }
                else if (this.Banner != null && this.Banner.Content.TargetUrl != null)
                {
                    // An invalid URL makes the Uri constructor throw, which the outer catch
                    // reports; the click is recorded only when the launcher managed to open the
                    // URL.
                    if (await Launcher.TryOpenAsync(new Uri(this.Banner.Content.TargetUrl)))
                    {
                        await this.bannerService.MarkBannerAsClickedAsync(this.Banner.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are tracked with the class name as key and are never rethrown to the
                // command.
                var properties = new Dictionary<string, string>
                {
                    { nameof(BannerBaseViewModel), nameof(this.Banner.Id) }
                };

                Crashes.TrackError(ex, properties);
            }
        }

        private async Task OpenOptionsMenuAsync()
        {
            // The result is the tapped button's text, compared below against the same localized
            // strings; cancelling matches none of them and does nothing.
            var result = await DisplayAlertHelper.ShowDisplayOptionsPrompt(
                title: Language.Current.BannerOptions,
                cancelContent: Language.Current.DialogCancel,
                destructionContent: null,
                flowDirection: FlowDirection.MatchParent,
                buttons: new[]
                {
                    Language.Current.BannerAdvertiseHere,
                    Language.Current.BannerMediaOffer,
                    Language.Current.BannerHide
                });

            if (result == Language.Current.BannerAdvertiseHere)
            {
                await Launcher.TryOpenAsync(new Uri(WeldeLor.Constants.ConstantsSystem.advertiseHereUrl));
            }
            else if(result == Language.Current.BannerMediaOffer)
            {
                await Launcher.TryOpenAsync(new Uri(WeldeLor.Constants.ConstantsSystem.mediaOfferUrl));
            }
            else if (result == Language.Current.BannerHide)
            {
                this.CloseBanner();
            }
        }

        public void CloseBanner()
        {
            // Order matters: assigning null to Banner resets IsClosed to false, so IsClosed has to
            // be set afterwards.
            this.Banner = null;
            this.IsClosed = true;
        }

        private void BannerService_OnBannerChanged(BannerPosition position)
        {
            // Events for other positions are ignored, so each slot reloads only its own banner.
            if (position == this.DesiredPosition)
            {
                this.LoadBannerAsync().ContinueWith(p =>
                {
                    System.Console.WriteLine(p.Exception);
                    if (p.Exception != null)
                    {
                        var properties = new Dictionary<string, string>
                        {
                            { nameof(BannerBaseViewModel), nameof(this.Banner.Id) }
                        };

                        Microsoft.AppCenter.Crashes.Crashes.TrackError(p.Exception, properties);
                    }
                });
            }
        }

        private void BannerService_OnLayoutChanged(BannerLayoutSize layoutSize)
        {
            // Going through the LayoutSize setter also refreshes the BannerAsset binding.
            this.LayoutSize = layoutSize;
        }
    }
}
