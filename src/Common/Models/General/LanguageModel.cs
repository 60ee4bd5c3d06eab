/*
 * Holds one localized string for each piece of user-facing wording: navigation, section titles,
 * settings, warnings and validation messages, dialog buttons, email template entries, account
 * screens, onboarding, polls, banners and clubcard screens. Every property is a plain settable
 * string with no default and no logic. An entry that is never assigned reads as null, and callers
 * get null rather than fallback text. The properties are grouped by name prefix, with blank lines
 * between the groups.
 */
namespace Common.Models.General
{
    public class LanguageModel
    {
        /// <summary>
        /// Labels for the top-level sections, from radios through to the clubcard.
        /// </summary>
        public string NavigationRadios { get; set; }

        public string NavigationPlaylists { get; set; }

        public string NavigationPodcasts { get; set; }

        public string NavigationNews { get; set; }

        public string NavigationMarketing { get; set; }

        public string NavigationFavorites { get; set; }

        public string NavigationPoll { get; set; }

        public string NavigationClubcard { get; set; }


        /// <summary>
        /// Titles for playlist sections. The OnRadiosPage entry here, and those in the podcast and
        /// news groups, are separate strings from each section's own titles, so the radios page
        /// wording is set independently.
        /// </summary>
        public string PlaylistFeaturedItems { get; set; }

        public string PlaylistLatestItems { get; set; }

        public string PlaylistItems { get; set; }

        public string PlayistsOnRadiosPage { get; set; }


        public string PodcastLatestItems { get; set; }

        public string PodcastAlbums { get; set; }

        public string PodcastEpisodes { get; set; }

        public string PodcastOnRadiosPage { get; set; }


        public string NewsFeatured { get; set; }

        public string NewsCategory { get; set; }

        public string NewsFirstRowCategories { get; set; }

        public string NewsSecondRowCategories { get; set; }

        public string NewsLatest { get; set; }

        public string NewsRelated { get; set; }

        public string NewsOnRadiosPage { get; set; }

        public string NewsBookmarked { get; set; }


        /// <summary>
        /// Promotion form labels, dialog name and outcome messages. Each error, info and
        /// in-progress state is its own string, so a new outcome needs a new property rather than a
        /// format argument.
        /// </summary>
        public string MarketingFeatured { get; set; }

        public string MarketingCategories { get; set; }

        public string MarketingRequirements { get; set; }

        public string MarketingIWannaPlay { get; set; }

        public string MarketingFirstName { get; set; }

        public string MarketingLastName { get; set; }

        public string MarketingEmailAddress { get; set; }

        public string MarketingPromotionRulesLink { get; set; }

        public string MarketingIAcceptPromotionRules { get; set; }

        public string MarketingPromotionDialogName { get; set; }

        public string MarketingPromotionErrorAlreadyRegistered { get; set; }

        public string MarketingPromotionErrorFullNameInvalid { get; set; }

        public string MarketingPromotionErrorEmailAddressInvalid { get; set; }

        public string MarketingPromotionErrorUnknown { get; set; }

        public string MarketingPromotionInfoRegistered { get; set; }

        public string MarketingPromotionInfoBannerRegistered { get; set; }

        public string MarketingPromotionInfoRegistrationInProgress { get; set; }


        /// <summary>
        /// Action strings come in pairs: subscribing, favoriting and bookmarking each have a
        /// separate in-progress or removal counterpart. A toggle picks between two properties
        /// instead of deriving one text from the other.
        /// </summary>
        public string FavoritesSubscribe { get; set; }

        public string FavoritesUnsubscribe { get; set; }

        public string FavoritesSubscribeInProgress { get; set; }

        public string FavoritesUnsubscribeInProgress { get; set; }

        public string FavoritesContinueListening { get; set; }

        public string FavoritesSubsciptions { get; set; }

        public string FavoritesMarkAsFavorite { get; set; }

        public string FavoritesRemoveFromFavorites { get; set; }

        public string FavoritesBookmark { get; set; }

        public string FavoritesRemoveFromBookmarkedItems { get; set; }

        public string FavoritesLabel { get; set; }


        /// <summary>
        /// Settings screen text. Audio quality has one string per level (Mobile, SD, Normal, HD),
        /// so adding a level means adding a property here.
        /// </summary>
        public string Settings { get; set; }

        public string SettingsAudio { get; set; }

        public string SettingsAudioQuality { get; set; }

        public string SettingsAudioQualityMobile { get; set; }

        public string SettingsAudioQualitySD { get; set; }

        public string SettingsAudioQualityNormal { get; set; }

        public string SettingsAudioQualityHD { get; set; }

        public string SettingsGeneral { get; set; }

        public string SettingsFeedback { get; set; }

        public string SettingsFeedbackMailSubject { get; set; }

        public string SettingsTermsAndConditions { get; set; }

        public string SettingsPrivacyPolicy { get; set; }

        public string SettingsCookiePolicy { get; set; }

        public string SettingsApplicationVersion { get; set; }

        public string SettingsContact { get; set; }

        public string SettingsCopyrightInfo { get; set; }


        /// <summary>
        /// Small shared labels used across screens: now-playing navigation, expand and collapse
        /// toggles, duration units, gender options, city and categories.
        /// </summary>
        public string PreviousNowPlaying { get; set; }

        public string NextNowPlaying { get; set; }

        public string ShowLess { get; set; }

        public string ShowMore { get; set; }

        public string Downloadable { get; set; }

        public string Minutes { get; set; }

        public string Hours { get; set; }

        public string Video { get; set; }

        public string Share { get; set; }

        public string GenderMale { get; set; }

        public string GenderFemale { get; set; }

        public string City { get; set; }

        public string Categories { get; set; }


        /// <summary>
        /// Warning, validation and confirmation messages. Each outcome has its own property, and
        /// the Warning, Error and Info parts of the names sort them by kind. Nothing in this class
        /// maps result codes to these strings.
        /// </summary>
        public string MessageWarningErrorPlayingAudio { get; set; }

        public string MessageWarningNoAvailableNetworkDevice { get; set; }

        public string MessageWarningNoInternetConnection { get; set; }

        public string MessageWarningChannelNotAvailable { get; set; }

        public string MessageWarningNoMailSoftwareInstalled { get; set; }

        public string MessageWarningHighNetworkTraffic { get; set; }

        public string MessageWarningHDQualityAvailable { get; set; }

        public string MessageValidationErrorUserName { get; set; }

        public string MessageValidationErrorEmail { get; set; }

        public string MessageValidationErrorFirstName { get; set; }

        public string MessageValidationErrorLastName { get; set; }

        public string MessageValidationErrorPassword { get; set; }

        public string MessageValidationErrorPasswordNotMatch { get; set; }

        public string MessageValidationErrorPhone { get; set; }

        public string MessageValidationErrorAgeGroup { get; set; }

        public string MessageValidationErrorGender { get; set; }

        public string MessageValidationErrorCountry { get; set; }

        public string MessageValidationErrorAddress { get; set; }

        public string MessageValidationErrorAlreadyRegistered { get; set; }

        public string MessageValidationErrorInvalidName { get; set; }

        public string MessageValidationErrorUserDisabled { get; set; }

        public string MessageValidationErrorUserRegisteredButNotConfirmed { get; set; }

        public string MessageValidationInfoUserRegistered { get; set; }

        public string MessageValidationErrorUserNotFound { get; set; }

        public string MessageValidationErrorWrongPassword { get; set; }

        public string MessageValidationErrorRequestNotFound { get; set; }

        public string MessageValidationErrorMustAcceptTermsAndConditions { get; set; }

        public string MessageValidationErrorUnknown { get; set; }

        public string MessageValidationInfoRenewalEmailSent { get; set; }

        public string MessageValidationInfoPasswordSuccessfullyChanged { get; set; }

        public string MessageValidationInfoSuccessfullyChanged { get; set; }

        public string MessageValidationInfoSuccessfullySentDeletionRequest { get; set; }

        public string MessageValidationInfoSuccessfullyAcceptCoupon { get; set; }

        public string MessageInfoCodeCopiedToClipboard { get; set; }


        /// <summary>
        /// Dialog button and title text, followed by the texts for a page that failed to load, its
        /// retry action and an empty page.
        /// </summary>
        public string DialogAlert { get; set; }

        public string DialogOK { get; set; }

        public string DialogNext { get; set; }

        public string DialogCancel { get; set; }

        public string DialogAgree { get; set; }

        public string DialogBack { get; set; }

        public string DialogYes { get; set; }


        public string PageLoadingError { get; set; }

        public string PageLoadingRetry { get; set; }

        public string PageLoadingEmpty { get; set; }


        /// <summary>
        /// Entries for the emails sent, from confirmation through to the clubcard coupon code. Each
        /// is a plain string, and no structure is enforced here.
        /// </summary>
        public string TemplateEmailConfirmation { get; set; }

        public string TemplateEmailWelcome { get; set; }

        public string TemplateEmailForgotPassword { get; set; }

        public string TemplateEmailGoodbye { get; set; }

        public string TemplateEmailClubcardLevelReached { get; set; }

        public string TemplateEmailClubcardCouponCode { get; set; }


        /// <summary>
        /// Text for registration, login, profile editing, password change and recovery, and account
        /// deletion. The unsubscribe message is split into Part1 and Part2. Nothing here joins the
        /// two parts, so the consumer decides what goes between or after them.
        /// </summary>
        public string AuthenticationRegistration { get; set; }

        public string AuthenticationLogin { get; set; }

        public string AuthenticationLoginNow { get; set; }

        public string AuthenticationLogout { get; set; }

        public string AuthenticationLogoutMessage { get; set; }

        public string AuthenticationCreateAFreeAccount { get; set; }

        public string AuthenticationRegisterNow { get; set; }

        public string AuthenticationProfile { get; set; }

        public string AuthenticationUpdateData { get; set; }

        public string AuthenticationKeepMeSignedIn { get; set; }

        public string AuthenticationForgotPassword { get; set; }

        public string AuthenticationChangePassword { get; set; }

        public string AuthenticationSendNow { get; set; }

        public string AuthenticationModify { get; set; }

        public string AuthenticationDelete { get; set; }

        public string AuthenticationAlreadyHaveAnAccount { get; set; }

        public string AuthenticationDontHaveAnAccount { get; set; }

        public string AuthenticationRegisterHere { get; set; }

        public string AuthenticationLoginHere { get; set; }

        public string AuthenticationLoginName { get; set; }

        public string AuthenticationFirstName { get; set; }

        public string AuthenticationLastName { get; set; }

        public string AuthenticationEmail { get; set; }

        public string AuthenticationPassword { get; set; }

        public string AuthenticationConfirmPassword { get; set; }

        public string AuthenticationAgeGroup { get; set; }

        public string AuthenticationGender { get; set; }

        public string AuthenticationCountry { get; set; }

        public string AuthenticationAddress { get; set; }

        public string AuthenticationPhone { get; set; }

        public string AuthenticationLoginMessage { get; set; }

        public string AuthenticationRegistrationMessage { get; set; }

        public string AuthenticationRegistrationWeNeedAdditionalData { get; set; }

        public string AuthenticationForgotPasswordMessage { get; set; }

        public string AuthenticationChangePasswordMessage { get; set; }

        public string AuthenticationSubscribeToNewsletter { get; set; }

        public string AuthenticationIAcceptTheTermsAndConditions { get; set; }

        public string AuthenticationUnsubscribeFromNewsletterTitle { get; set; }

        public string AuthenticationUnsubscribeFromNewsletterMessagePart1 { get; set; }

        public string AuthenticationUnsubscribeFromNewsletterMessagePart2 { get; set; }

        public string AuthenticationDialogDeleteTitle { get; set; }

        public string AuthenticationDialogDeleteMessage { get; set; }

        public string AuthenticationUserDeletedMessage { get; set; }


        /// <summary>
        /// Onboarding slides come as Title and Content pairs. They are followed by the button and
        /// prompt strings used on those slides.
        /// </summary>
        public string OnBoardingStart { get; set; }

        public string OnBoardingWelcomeTitle { get; set; }

        public string OnBoardingWelcomeContent { get; set; }

        public string OnBoardingLoginTitle { get; set; }

        public string OnBoardingLoginContent { get; set; }

        public string OnBoardingPodcastTitle { get; set; }

        public string OnBoardingPodcastContent { get; set; }

        public string OnBoardingPlaylistTitle { get; set; }

        public string OnBoardingPlaylistContent { get; set; }

        public string OnBoardingNewsTitle { get; set; }

        public string OnBoardingNewsContent { get; set; }

        public string OnBoardingFavoritesTitle { get; set; }

        public string OnBoardingFavoritesContent { get; set; }

        public string OnBoardingLetsStartTitle { get; set; }

        public string OnBoardingLetsStartContent { get; set; }

        public string OnBoardingSoonYouHaveToLogin { get; set; }

        public string OnBoardingCreateYourFreeAccount { get; set; }

        public string OnBoardingPodcast { get; set; }

        public string OnBoardingSubscribe { get; set; }

        public string OnBoardingFavorites { get; set; }

        public string OnBoardingCreateAccount { get; set; }

        public string OnBoardingLogin { get; set; }

        public string OnBoardingMaybeLater { get; set; }


        /// <summary>
        /// Poll navigation and submission text, plus the messages shown when voting needs
        /// authentication, when no poll exists, and after a vote succeeds or has already succeeded.
        /// </summary>
        public string VotePrevious { get; set; }

        public string VoteNext { get; set; }

        public string VoteSubmit { get; set; }

        public string VoteAuthenticationNeeded { get; set; }

        public string VoteNoPoll { get; set; }

        public string VoteSucceeded { get; set; }

        public string VoteAlreadySucceeded { get; set; }

        /// <summary>
        /// Banner menu texts, followed by the clubcard screen texts covering discounts, listening
        /// time, level progress, coupon acceptance and the coupon code.
        /// </summary>
        public string BannerOptions { get; set; }

        public string BannerAdvertiseHere { get; set; }

        public string BannerMediaOffer { get; set; }

        public string BannerHide { get; set; }

        public string ClubcardSpecialDiscount { get; set; }

        public string ClubcardPartnersAndDiscountsLabel { get; set; }

        public string ClubcardListeningTime { get; set; }

        public string ClubcardNextLevel { get; set; }

        public string ClubcardKeepVIPLevel { get; set; }

        public string ClubcardAlreadyInUse { get; set; }

        public string ClubcardAcceptCoupon { get; set; }

        public string ClubcardNotAvailableYet { get; set; }

        public string ClubcardUsageDescription { get; set; }

        public string ClubcardCouponCode { get; set; }
    }
}
