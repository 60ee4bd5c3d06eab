/*
 * Holds a client identifier, a token entry point and the relative request paths for each REST area
 * of the app. The fields are public static and not readonly, so any code can reassign them at
 * runtime and every later reader sees the new value.
 */
using Xamarin.Forms.Internals;

namespace WeldeLor.Constants;

[Preserve(AllMembers = true)]
public static class RESTConstants
{
    public static string ClientId = "dotnetifydemo";
    /// <summary>
    /// Unlike every other path here, it has no api/v1.0/ prefix, so an API version change would not
    /// touch it.
    /// </summary>
    public static string EntryPointLogin = "token";

    /// <summary>
    /// Account routes. Every path from here on is relative, has no leading slash and starts with
    /// api/v1.0/, so moving to another version means editing each string. The Get, Post and Set
    /// prefixes in the names are naming only, since each value holds just a path.
    /// </summary>
    public static string PostAuthenticationLogin = "api/v1.0/authentication/login";
    public static string PostAuthenticationRegister = "api/v1.0/authentication/register";
    public static string PostAuthenticationConfirmRegistration = "api/v1.0/authentication/confirmregistration";
    /// <summary>
    /// Split over two lines only for length; the value is one unbroken path.
    /// </summary>
    public static string PostAuthenticationUnsubscribeFromNewsletter =
        "api/v1.0/authentication/unsubscribefromnewsletter";
    public static string PostAuthenticationRequestNewPassword = "api/v1.0/authentication/requestnewpassword";
    public static string PostAuthenticationChangePassword = "api/v1.0/authentication/changepassword";
    public static string PostAuthenticationUpdateData = "api/v1.0/authentication/updatedata";
    public static string GetAuthenticationUser = "api/v1.0/authentication/getuser";

    /// <summary>
    /// Account removal uses two routes: a request step and the deletion itself.
    /// </summary>
    public static string PostAuthenticationRequestDeleteUser = "api/v1.0/authentication/requestdeleteuser";
    public static string PostAuthenticationDeleteUser = "api/v1.0/authentication/deleteuser";

    /// <summary>
    /// Radio catalogue, listening options and now-playing routes; items/get/all extends the
    /// items/get path by one segment.
    /// </summary>
    public static string GetRadioItemsRoute = "api/v1.0/radio/items/get";
    public static string GetAllRadioItemsRoute = "api/v1.0/radio/items/get/all";
    public static string GetRadioListeningOptionsRoute = "api/v1.0/radio/listeningoptions/get";
    public static string GetRadioNowPlayingItemsRoute = "api/v1.0/radio/nowplayingitems/get";

    /// <summary>
    /// Playlist routes, in the same latest, category, list and single-item order as the podcast
    /// group below.
    /// </summary>
    public static string GetPlaylistLatestItemsRoute = "api/v1.0/playlist/latestitems/get";
    public static string GetPlaylistCategoryItemsRoute = "api/v1.0/playlist/categoryitems/get";
    public static string GetPlaylistItemsRoute = "api/v1.0/playlist/items/get";
    public static string GetPlaylistItemRoute = "api/v1.0/playlist/item/get";

    /// <summary>
    /// Podcast routes; the last two read and write per-item podcast state rather than content.
    /// </summary>
    public static string GetPodcastLatestItemsRoute = "api/v1.0/podcast/latestitems/get";
    public static string GetPodcastCategoryItemsRoute = "api/v1.0/podcast/categoryitems/get";
    public static string GetPodcastCategoryRoute = "api/v1.0/podcast/category/get";
    public static string GetPodcastItemsByCategoryRoute = "api/v1.0/podcast/itemsbycategory/get";
    public static string GetPodcastItemsRoute = "api/v1.0/podcast/items/get";
    public static string GetPodcastItemRoute = "api/v1.0/podcast/item/get";
    public static string GetPodcastStatesRoute = "api/v1.0/podcast/getpodcaststates";
    public static string SetPodcastStateRoute = "api/v1.0/podcast/setpodcaststate";

    /// <summary>
    /// News routes; category and categories, and item and items, are separate paths that differ by
    /// one letter, so check the plural when wiring a call.
    /// </summary>
    public static string GetNewsCategoriesRoute = "api/v1.0/news/categories/get";
    public static string GetNewsCategoryRoute = "api/v1.0/news/category/get";
    public static string GetNewsAuthorsRoute = "api/v1.0/news/authors/get";
    public static string GetNewsFeaturedMusicItemsRoute = "api/v1.0/news/featuredmusicitems/get";
    public static string GetNewsFeaturedItemsRoute = "api/v1.0/news/featureditems/get";
    public static string GetNewsRelatedItemsRoute = "api/v1.0/news/relateditems/get";
    public static string GetNewsItemsRoute = "api/v1.0/news/items/get";
    public static string GetNewsItemRoute = "api/v1.0/news/item/get";

    public static string SetPromotionRegisterRoute = "api/v1.0/promotion/registration/register";
    public static string GetPromotion = "api/v1.0/promotion/get";

    /// <summary>
    /// Banner routes; the second path records an action on a single banner item.
    /// </summary>
    public static string GetBanners = "api/v1.0/banner/items/get";
    public static string SetBannerAction = "api/v1.0/banner/item/set/action";

    /// <summary>
    /// Reads are split by content type, while add and remove each have a single route.
    /// </summary>
    public static string GetFavoritesRoute = "api/v1.0/favorites/get";
    public static string GetFavoriteRadioItemsRoute = "api/v1.0/favorites/radio/items/get";
    public static string GetFavoritePodcastItemsRoute = "api/v1.0/favorites/podcast/items/get";
    public static string GetFavoritePodcastCategoriesRoute = "api/v1.0/favorites/podcast/categories/get";
    public static string GetFavoritePlaylistItemsRoute = "api/v1.0/favorites/playlist/items/get";
    public static string GetFavoriteNewsItemsRoute = "api/v1.0/favorites/news/items/get";
    public static string AddToFavoritesRoute = "api/v1.0/favorites/add";
    public static string RemoveFromFavoritesRoute = "api/v1.0/favorites/remove";

    /// <summary>
    /// The podcast continue-listening list sits under the favorites path.
    /// </summary>
    public static string GetFavoritePodcastContinueListeningItemsRoute = "api/v1.0/favorites/podcast/continuelistening/get";
    public static string RemoveFavoriteContinueListeningItemRoute = "api/v1.0/favorites/podcast/continuelistening/remove";

    /// <summary>
    /// All five poll names start with Post, while their paths end in get or set.
    /// </summary>
    public static string PostGetLatestPoll = "api/v1.0/poll/latest/get";
    public static string PostGetPoll = "api/v1.0/poll/item/get";
    public static string PostGetPollNavigationItem = "api/v1.0/poll/item/get/navigation";
    public static string PostGetPollState = "api/v1.0/poll/state/get";
    public static string PostSetPollResult = "api/v1.0/poll/result/set";

    /// <summary>
    /// The state pair reads and sets whether the clubcard is enabled.
    /// </summary>
    public static string GetClubcardIsEnabledRoute = "api/v1.0/clubcard/state/get";
    public static string SetClubcardEnableStateRoute = "api/v1.0/clubcard/state/set";
    public static string GetClubcardCardRoute = "api/v1.0/clubcard/card/get";
    public static string GetClubcardLevelsRoute = "api/v1.0/clubcard/levels/get";
    public static string GetClubcardSpecialDiscountsRoute = "api/v1.0/clubcard/specialdiscounts/get";
    public static string GetClubcardPartnersRoute = "api/v1.0/clubcard/partners/get";
    public static string GetClubcardCitiesRoute = "api/v1.0/clubcard/partners/cities/get";
    public static string GetClubcardCategoriesRoute = "api/v1.0/clubcard/partners/categories/get";
    /// <summary>
    /// The path segment specialDiscounts has a capital D, unlike GetClubcardSpecialDiscountsRoute;
    /// keep it exactly as written.
    /// </summary>
    public static string AcceptCouponRoute = "api/v1.0/clubcard/specialDiscounts/accept";

    /// <summary>
    /// The listeningTime segment is also camel-cased within the path.
    /// </summary>
    public static string GetListeningStatisticsRoute = "api/v1.0/listeningstatistics/listeningTime/get";
    public static string UpdateListeningStatisticRoute = "api/v1.0/listeningstatistics/statistic/update";
}
