/*
 * Builds one Microsoft dependency-injection provider holding the app's services, REST clients and
 * several view models, and hands out instances by type. Every registration is a singleton, so each
 * resolve of a given type returns the same instance for the life of this container. Constructor
 * dependencies of those types are filled from the same provider. View models registered without an
 * interface must be requested by their concrete class.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Interfaces.ViewModels.Radios;
using WeldeLor.Services;
using WeldeLor.Services.REST;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Banner;
using WeldeLor.ViewModels.General;
using WeldeLor.ViewModels.Marketing;
using WeldeLor.ViewModels.Radios;
using Xamarin.Forms.Internals;

namespace WeldeLor.Bootstrap;

[Preserve(AllMembers = true)]
public class AppContainer
{
    #region Private

    /// <summary>
    /// Built once in the constructor and never replaced, so registrations cannot change after
    /// construction.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    #endregion

    #region Construction

    public AppContainer()
    {
        // Each service type is registered exactly once, so registration order does not affect
        // which implementation is resolved. Singletons are created lazily on first request, not
        // while this chain runs.
        _serviceProvider = new ServiceCollection()
            .AddSingleton<IAuthorizationService, AuthorizationService>()
            .AddSingleton<IAudioService, AudioService>()
            .AddSingleton<ISettingsService, SettingsService>()
            .AddSingleton<IShareService, ShareService>()
            .AddSingleton<IPodcastService, PodcastService>()
            .AddSingleton<INavigatorService, NavigatorService>()
            .AddSingleton<IFavoritesService, FavoritesService>()
            .AddSingleton<IPromotionService, PromotionService>()
            .AddSingleton<IBannerService, BannerService>()
            .AddSingleton<IDisplayService, DisplayService>()
            .AddSingleton<IRestService, RestService>()
            .AddSingleton<IAuthenticationRESTService, AuthenticationRESTService>()
            .AddSingleton<IPromotionRESTService, PromotionRESTService>()
            .AddSingleton<IBannerRESTService, BannerRESTService>()
            .AddSingleton<IRadioRESTService, RadiosRESTService>()
            .AddSingleton<IPlaylistRESTService, PlaylistRESTService>()
            .AddSingleton<IPodcastRESTService, PodcastRESTService>()
            .AddSingleton<INewsRESTService, NewsRESTService>()
            .AddSingleton<IFavoritesRESTService, FavoritesRESTService>()
            .AddSingleton<IPollRESTService, PollRESTService>()
            .AddSingleton<IClubcardRESTService, ClubcardRESTService>()
            .AddSingleton<IListeningStatistcsRESTService, ListeningStatisticsRESTService>()
            .AddSingleton<IListeningStatisticsService, ListeningStatisticsService>()
            .AddSingleton<StartPageViewModel>()
            .AddSingleton<PlayerPageViewModel>()
            .AddSingleton<IRadiosPageViewModel, RadiosPageViewModel>()
            .AddSingleton<PromotionRegistrationPopupViewModel>()
            .AddSingleton<INowPlayingService, NowPlayingService>()
            .AddSingleton<IConnectivityService, ConnectivityService>()
            .AddSingleton<BannerMainPageUnderRadioViewModel>()
            .AddSingleton<BannerStickyViewModel>()
            .AddSingleton<BannerNewsSliderViewModel>()
            .BuildServiceProvider();
    }

    #endregion

    #region Public

    /// <summary>
    /// Returns null for an unregistered reference type instead of throwing, so callers asking for
    /// anything outside the list above must check the result.
    /// </summary>
    public T ResolveService<T>() => _serviceProvider.GetService<T>();

    #endregion
}
