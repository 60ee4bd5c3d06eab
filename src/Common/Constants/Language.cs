/*
 * Holds the app's user-interface text as two LanguageModel instances, one Hungarian and one
 * English, each filled by an object initializer with one string per property. The initializers run
 * once, when the static type is first touched. The Hungarian set is built first, then the English
 * set. Screens and messages read their text through Current. Current hands back whatever
 * HungarianLanguage refers to at that moment. Assigning a new model to HungarianLanguage therefore
 * changes every later lookup, while assigning EnglishLanguage has no effect on Current.
 */
using Common.Models.General;
using System;

namespace Common.Constants
{
	/// <summary>
	/// Static class, so there is one shared copy of each text set for the whole process. The two
	/// property initializers below run during type initialization, in the order they are written.
	/// </summary>
	public static class Language
	{
	    /// <summary>
	    /// Single entry point for the active text set. It is recomputed on every read rather than
	    /// cached, so callers that keep the returned model will not see a later reassignment.
	    /// </summary>
	    public static LanguageModel Current
        {
	        get
	        {
		        // The active language is fixed in code: this returns the Hungarian model no matter
		        // what EnglishLanguage holds. Switching languages means changing this line or
		        // replacing the object that HungarianLanguage points to.
		        return HungarianLanguage;
	        }
	    }
	    
	    /// <summary>
	    /// Hungarian texts, grouped by screen under the banner comments. SettingsCopyrightInfo is
	    /// concatenated once, when the model is created: it contains the current year and
	    /// Environment.NewLine, so its line break follows the running platform. The year stays the
	    /// same until the process restarts; for example, an app started on the last day of a year
	    /// keeps showing that year after midnight. ClubcardNotAvailableYet,
	    /// ClubcardUsageDescription and ClubcardCouponCode each contain a {0} placeholder, so they
	    /// need exactly one argument when passed to string.Format. Passing them with no argument
	    /// throws a FormatException.
	    /// </summary>
	    public static LanguageModel HungarianLanguage { get; set; } = new LanguageModel
        {
            // NAV =====================================================================
            NavigationRadios = "Csatornák",
            NavigationPlaylists = "Playlistek", 
            NavigationPodcasts = "Podcastok",
            NavigationNews = "Hírek",
            NavigationMarketing = "Játék",
            NavigationFavorites = "Kedvencek",
            NavigationPoll = "Szavazás",
            NavigationClubcard = "Clubcard",

            // PLAYLISTS ===============================================================
            PlaylistFeaturedItems = "KIEMELT PLAYLISTEK",
            PlaylistLatestItems = "LEGFRISSEBB PLAYLISTEK",
            PlaylistItems = "DALOK",
            PlayistsOnRadiosPage = "PLAYLISTEK, AMIKET MOST SOKAN HALLGATTOK",

            // PODCASTS ================================================================
            PodcastLatestItems = "MŰSORVEZETŐINK NEKTEK KÉSZÍTETTÉK!",
            PodcastAlbums = "ZEPHYR PODCAST ALBUMOK", 
            PodcastEpisodes ="EPIZÓDOK",
            PodcastOnRadiosPage = "PODCASTOK - MŰSORVEZETŐINK NEKTEK KÉSZÍTETTÉK",

            // NEWS ====================================================================
            NewsFeatured = "NÉHÁNY INFO, AMI FONTOS MA",
            NewsCategory = "KATEGÓRIÁK", 
            NewsFirstRowCategories = "AMI ÉRINTI AZ ÉLETED",
            NewsSecondRowCategories = "AMI SZÍNESÍTI A MINDENNAPJAIDAT",
            NewsLatest = "FRISSEN SZŰRETLENÜL ÉS TORZÍTÁS NÉLKÜL",
            NewsRelated = "AJÁNLOTT HÍREK",
            NewsOnRadiosPage = "EZ TÖRTÉNT A ZENEIPARBAN",
            NewsBookmarked = "KÖNYVJELZŐIM",

            // MARKETING ===============================================================
            MarketingFeatured = "JÁTÉK", 
            MarketingCategories = "KATEGÓRIÁK",
            MarketingRequirements = "AKIK MINKET AJÁNLANAK",
            MarketingIWannaPlay = "NYERNI AKAROK! :)",
            MarketingLastName = "Vezetékneved",
            MarketingFirstName = "Keresztneved",
            MarketingEmailAddress = "Email címed",
            MarketingPromotionRulesLink = "JÁTÉKSZABÁLYOK",
            MarketingIAcceptPromotionRules = "Elfogadom a játékszabályokat:",
            MarketingPromotionDialogName = "Játék",
            MarketingPromotionErrorEmailAddressInvalid = "A beírt email cím nem érvényes. Kérlek, figyelj arra, hogy ne legyen elírás az email címedben, hogy továbbléphess!", 
            MarketingPromotionErrorFullNameInvalid = "Nem megfelelő nevet adtál meg. Próbáld újra!",
            MarketingPromotionErrorAlreadyRegistered = "Már játékban vagy! :) Nincs mást tenned, csak várni a visszajelzésünket az örömhírrel! Köszönjük, hogy velünk játszol!",
            MarketingPromotionErrorUnknown = "Valami nincs rendben. Elképzelhető, hogy nálunk van a hiba, de ellenőrizd az internatkapcsolatod és próbáld újra! Ha a probléma továbbra is fennáll, próbáld újraindítani az alkalmazást!",
            MarketingPromotionInfoRegistered = "Köszi, hogy velünk játszol! Felvesszük veled a kapcsolatot, amint kiderül, hogy Téged sorsoltunk ki!",
            MarketingPromotionInfoBannerRegistered = "Köszi, hogy velünk játszol! Növeld esélyeidet, figyeld a következő felhívást!",
            MarketingPromotionInfoRegistrationInProgress = "Kérlek, várj, amíg regisztrálunk a játékra! :) Ez pár másodpercet is igénybe vehet!",

            // FAVORITES ===============================================================
            FavoritesSubscribe = "FELIRATKOZÁS",
            FavoritesUnsubscribe = "LEIRATKOZÁS",
            FavoritesSubscribeInProgress = "FELIRATKOZÁS...",
            FavoritesUnsubscribeInProgress = "LEIRATKOZÁS...",
            FavoritesContinueListening = "HALLGASD TOVÁBB!", 
            FavoritesSubsciptions = "FELIRATKOZÁSOK",
            FavoritesMarkAsFavorite = "Kedvencek",
            FavoritesRemoveFromFavorites = "Eltávolítás",
            FavoritesBookmark = "Elolvasom később",
            FavoritesRemoveFromBookmarkedItems = "Már elolvastam",
            FavoritesLabel = "KEDVENCEK",

            // SETTINGS ================================================================
            Settings = "BEÁLLÍTÁSOK",
            SettingsAudio = "AUDIÓ",
            SettingsAudioQuality = "Audió minőség:",
            SettingsAudioQualityMobile = "64 AAC - Mobil",
            SettingsAudioQualitySD = "128 - SD",
            SettingsAudioQualityNormal = "192 - Normál",
            SettingsAudioQualityHD = "320 - HD",
            SettingsGeneral = "ÁLTALÁNOS",
            SettingsFeedback = "Küldj visszajelzést",
            SettingsFeedbackMailSubject = "Alkalmazás visszajelzés",
            SettingsTermsAndConditions = "Felhasználási feltételek",
            SettingsPrivacyPolicy = "Adatvédelmi irányelvek",
            SettingsCookiePolicy = "Cookie-irányelvek",
            SettingsContact = "Kapcsolat",
            SettingsApplicationVersion = "Alkalmazás verzió",
            SettingsCopyrightInfo = "Copyright Zephyr Media Ltd. " + DateTime.Today.Year + " " + Environment.NewLine + "Minden jog fenntartva",

	        // COMMON TEXTS ============================================================
	        ShowLess = "...KEVESEBB",
	        ShowMore = "TÖBB...",
            Downloadable = "Letölthető",
            PreviousNowPlaying = "KORÁBBAN",
	        NextNowPlaying = "HAMAROSAN",
	        Minutes = "perc",
	        Hours = "óra",
            Video = "VIDEÓ",
            Share = "Megosztás",
            GenderMale = "Férfi",
            GenderFemale = "Nő",
            City = "Város",
            Categories = "Kategória",

            // MESSAGES ================================================================
            // Warnings ------------------------------------------------------------------------
            MessageWarningErrorPlayingAudio = "Megakadt a net? Frissíts ránk kérlek! Jövünk!",
            MessageWarningNoAvailableNetworkDevice = "Nem találunk hálózatot! Kérjük, ellenőrizd saját készülékeden a beállításokat! Az applikáció működéséhez szükségünk van hálózatra!",
	        MessageWarningNoInternetConnection = "Nincs internet! Frissíts kérlek, néha csak egy pillanat!",
            MessageWarningChannelNotAvailable = "A csatorna pillanatnyilag nem elérhető!Próbáld meg később! Kérjük, küldj nekünk üzenetet, ha ilyet tapasztalsz, hogy a technika ördögével megküzdhessünk.",
		    MessageWarningNoMailSoftwareInstalled = "Levelezz velünk! hello@zephyrtunes.example",
            MessageWarningHighNetworkTraffic = "Minél magasabb a hangminôség, annál nagyobb az adatforgalom. Ha kevés a neted, állítsd SD-re az audió kapcsolót. A HD minőség a legmagasabb élményt nyújtja. Válassz kedvedre!",
            MessageWarningHDQualityAvailable = "Hallgasd HD-ben a maximális élmény eléréséért! Keresd a beállításokban!",

            // Validation Erros -------------------------------------------------------------
            MessageValidationErrorUserName = "Minimum 1 karakter.",
            MessageValidationErrorEmail = "Az email cím nem érvényes.", 
            MessageValidationErrorFirstName = "Minimum 1 karakter.", 
            MessageValidationErrorLastName = "Minimum 1 karakter.", 
            MessageValidationErrorPassword = "Jelszó nem megfelelő (minimum 8 karakter, kis- és nagybetűk és számok).",
            MessageValidationErrorPasswordNotMatch = "A jelszavak nem egyeznek meg.",
            MessageValidationErrorPhone = "A telefonszám nem érvényes.", 
            MessageValidationErrorAgeGroup = "A korosztály nincs kiválasztva.", 
            MessageValidationErrorGender = "A nem nincs kiválasztva.",
            MessageValidationErrorCountry = "Az ország nem érvényes.", 
            MessageValidationErrorAddress = "A cím nem érvényes.", 
            MessageValidationErrorAlreadyRegistered = "Sajnáljuk, ezzel az email címmel már regisztráltak.",
            MessageValidationErrorInvalidName = "A név nem megfelelő",
            MessageValidationErrorUserDisabled = "A felhasználó le van tiltva. Vedd fel velünk a kapcsolatot az info@zephyrtunes.example címen további információkért.",
            MessageValidationErrorUserRegisteredButNotConfirmed = "A felhasználód sikeresen regisztrálva van, de még nincs megerősítve. Ellenőrizd a bejövő leveleidet és erősítsd meg a regisztrációdat!",
            MessageValidationInfoUserRegistered = "A felhasználód sikeresen regisztrálva van.",
            MessageValidationErrorUserNotFound = "Nem található ilyen felhasználó ilyen adatokkal.",
            MessageValidationErrorWrongPassword = "Hibás jelszó.",
            MessageValidationErrorRequestNotFound = "A megadott kérés nem található",
            MessageValidationErrorMustAcceptTermsAndConditions = "El kell fogadnod a feltételeket a folytatáshoz.",
            MessageValidationErrorUnknown = "Valami nem sikerült. Próbáld meg újra később!",
            MessageValidationInfoRenewalEmailSent = "A jelszavad megújításához szükséges információkat elküldtük neked emailben!",
            MessageValidationInfoPasswordSuccessfullyChanged = "A jelszó sikeresen megváltozott! Nincs más dolgod, mint bejelentkezni.",
            MessageValidationInfoSuccessfullyChanged = "A változások sikeresen elmentve!",
            MessageValidationInfoSuccessfullySentDeletionRequest = "Elküldtük neked emailben a szükséges lépéseket a fiókod törléséhez!",
            MessageValidationInfoSuccessfullyAcceptCoupon = "Minden szuper! :) Kollégáink hamarosan felveszik veled a kapcsolatot!",

            // Copied Message -------------------------------------------------------------
            MessageInfoCodeCopiedToClipboard = "A kuponkódod kimásoltuk a vágólapra.",

            // Dialogs -------------------------------------------------------------------------
            DialogAlert = "Figyelem!",
	        DialogOK = "OK",
            DialogNext = "Tovább",
            DialogCancel = "Mégsem",
            DialogAgree = "Elfogadom",
            DialogBack = "Vissza",
            DialogYes = "Igen",

            // Loading layout -------------------------------------------------------------
            PageLoadingError = "Nem tudtunk csatlakozni a szerverhez.",
            PageLoadingRetry = "Frissíts!",
            PageLoadingEmpty = "Hoppá! Nem találtunk semmit sem.",

            // EMAILS ------------
            TemplateEmailConfirmation = "Regisztráció megerősítése",
            TemplateEmailWelcome = "Üdv a fedélzeten",
            TemplateEmailForgotPassword = "Elfelejtett jelszó",
            TemplateEmailGoodbye = "Profil törlésének megerősítése",
            TemplateEmailClubcardLevelReached = "Köszönjük, hogy velünk vagy! :)",
            TemplateEmailClubcardCouponCode = "Kuponod érkezett",
	        
	        // AUTHENTICATION ==========================================================
	        AuthenticationRegistration = "Regisztráció",
	        AuthenticationLogin = "Bejelentkezés",
	        AuthenticationLogout = "Kijelentkezés",
	        AuthenticationLogoutMessage = "Biztosan ki szeretnél jelentkezni?",
	        
	        AuthenticationCreateAFreeAccount = "Gyerünk",
	        AuthenticationLoginNow = "Bejelentkezés",
	        AuthenticationRegisterNow = "Regisztráció",
	        
	        AuthenticationProfile = "PROFIL",
	        AuthenticationUpdateData = "Profil",
            AuthenticationKeepMeSignedIn = "Emlékezz rám",
	        AuthenticationForgotPassword = "Elfelejtett jelszó",
	        AuthenticationChangePassword = "Jelszó módosítás",
	        AuthenticationSendNow = "Küldés",
	        AuthenticationModify = "Módosítás",
		    AuthenticationDelete = "Fiók törlése",
                           
            AuthenticationAlreadyHaveAnAccount = "Már van fiókod?",
	        AuthenticationDontHaveAnAccount = "Nincs még regisztrációd?",
	        AuthenticationRegisterHere = "Regisztrálj!",
	        AuthenticationLoginHere = "Jelentkezz be!",
	        
	        AuthenticationLoginName = "Felhasználói név",
	        AuthenticationFirstName = "Vezetéknév *",
	        AuthenticationLastName = "Keresztnév *",
	        AuthenticationEmail = "Email",
	        AuthenticationPassword = "Jelszó",
	        AuthenticationConfirmPassword = "Jelszó megerősítése",
            AuthenticationAgeGroup = "Korosztály",
		    AuthenticationGender = "Nem",
            AuthenticationCountry = "Ország",
	        AuthenticationAddress = "Cím",
	        AuthenticationPhone = "Telefonszám",
            
            AuthenticationLoginMessage = "Jelentkezz be, hogy továbbra is élvezhesd a csatornákat, playlisteket és podcastokat",
            AuthenticationRegistrationMessage = "Készíts egy fiókot, hogy továbbra is élvezhesd a csatornákat, playlisteket és podcastokat",
            AuthenticationRegistrationWeNeedAdditionalData = "További információkra van szükségünk, hogy aktiválni tudjuk az Zephyr Tunes fiókodat.",
            AuthenticationForgotPasswordMessage = "Add meg az email címed és mi elküldjük neked az instrukciókat emailben a fiókod javításához.",
            AuthenticationChangePasswordMessage = "Add meg új jelszavad, hogy újból elérhesd a fiókodat.",
            AuthenticationSubscribeToNewsletter = "Érdekelnek az újdonságaink? (Hírlevél)",
            AuthenticationIAcceptTheTermsAndConditions = "A ‘Gyerünk’ gombra kattintva elfogadod az Zephyr Tunes felhasználási feltételeit. További információk arról, hogy az Zephyr Tunes hogyan gyűjti, használja, osztja meg és védi személyes adataidat a következő dokumentumokban találhatóak: ",
		    AuthenticationUnsubscribeFromNewsletterTitle = "Hírlevél leiratkozás",
            AuthenticationUnsubscribeFromNewsletterMessagePart1 = "Sikeresen leiratkoztál a hírlevelünkről.",
		    AuthenticationUnsubscribeFromNewsletterMessagePart2 = "Ha a későbbiekben meggondolnád magad és újra akarsz értesülni az újdonságainkról, bármikor újra feliratkozhatsz bejelentkezés után a Profil menüpontban.",
		    AuthenticationDialogDeleteTitle = "Fiók törlése",
	        AuthenticationDialogDeleteMessage = "Biztosan törölni szeretnéd a fiókodat?",
            AuthenticationUserDeletedMessage = "A fiókodat sikeresen töröltük.",

            // ON BOARDING ============================================================
            OnBoardingStart = "GYERÜNK!",
		    OnBoardingWelcomeTitle = "HELLÓ",
            OnBoardingWelcomeContent = "Üdvözlünk a határtalan zene birodalmában!",
            OnBoardingLoginTitle = "PROFIL",
            OnBoardingLoginContent = "Megéri regisztrálni, mert így még többet kihozhatsz az alkalmazásból!",
            OnBoardingPodcastTitle = "PODCASTOK",
		    OnBoardingPodcastContent = "Folytasd a podcastokat ott, ahol abbahagytad, bárhol is légy.",
            OnBoardingPlaylistTitle = "PLAYLISTEK",
            OnBoardingPlaylistContent = "Készíts saját lejátszási listákat.",
		    OnBoardingNewsTitle = "HÍREK",
            OnBoardingNewsContent = "Könyvjelzőzd híreinket és olvasd el őket később.",
            OnBoardingFavoritesTitle = "KEDVENCEK",
            OnBoardingFavoritesContent = "Jelöld kedvencnek a legkedvesebb tartalmainkat és légy elsőként értesítve, ha valamilyen újdonság érkezik!",
            OnBoardingLetsStartTitle = "KEZDHETJÜK",
            OnBoardingLetsStartContent = "Kezdődhet valami új! Jó szórakozást!",

            OnBoardingSoonYouHaveToLogin = "Hamarosan be kell jelentkezned.",
            OnBoardingCreateYourFreeAccount = "Hozd létre INGYENES fiókod most, hogy mindenhez hozzáférhess!",
            OnBoardingPodcast = "Ingyenes, korlátlan hozzáférés csatornákhoz, playlistekhez és podcastokhoz",
            OnBoardingSubscribe = "Iratkozz fel kedvenc podcastjaidra",      
            OnBoardingFavorites = "Jelöld kedvencnek a legkedvesebb tartalmainkat és légy elsőként értesítve, ha valamilyen újdonság érkezik",
            OnBoardingCreateAccount = "REGISZTRÁLJ MOST",  
            OnBoardingLogin = "BEJELENTKEZÉS",
            OnBoardingMaybeLater = "TALÁN KÉSŐBB",

            // VOTE ===================================================================
            VotePrevious = "Előző",
            VoteNext = "Következő",
            VoteSubmit = "Szavazok",
            VoteAuthenticationNeeded = "Be kell jelentkezned a szavazat leadásához!",
            VoteNoPoll = "Jelenleg nincs folyamatban lévő szavazás.",
            VoteSucceeded = "Szavazatod regisztráltuk! Köszönjük!",
            VoteAlreadySucceeded = "Korábban már szavaztál!",

            // BANNER =================================================================
            BannerOptions = "Hirdetés",
            BannerAdvertiseHere = "Hirdessen nálunk!",
            BannerMediaOffer = "Médiaajánlat",
            BannerHide = "Elrejtés",

            // Clubcard -------------------------------------------------------------
            ClubcardSpecialDiscount = "SPECIÁLIS KEDVEZMÉNYEK:",
            ClubcardPartnersAndDiscountsLabel = "PARTNEREK ÉS KEDVEZMÉNYEK:",
            ClubcardListeningTime = "Ennyit hallgattad:",
            ClubcardNextLevel = "Következő szinthez:",
            ClubcardKeepVIPLevel = "VIP megtartásához:",
            ClubcardAlreadyInUse = "FELHASZNÁLT",
            ClubcardAcceptCoupon = "KÉREM!",
            ClubcardNotAvailableYet = "{0} SZINTTŐL ELÉRHETŐ",
            ClubcardUsageDescription = "Folyamatos {0} napban:",
            ClubcardCouponCode = "Kuponkód: {0}"
        };
        
        public static LanguageModel EnglishLanguage { get; set; } = new LanguageModel
        {
            // NAV =====================================================================
            NavigationRadios = "Channels",
            NavigationPlaylists = "Playlists", 
            NavigationPodcasts = "Podcasts",
            NavigationNews = "News",
            NavigationMarketing = "Play",
            NavigationFavorites = "Favorites",
            NavigationPoll = "Poll",
            NavigationClubcard = "Clubcard",

            // PLAYLISTS ===============================================================
            PlaylistFeaturedItems = "FEATURED PLAYLISTS",
            PlaylistLatestItems = "LATEST PLAYLISTS",
            PlaylistItems = "SONGS FOR YOU",
            PlayistsOnRadiosPage = "THE MOST POPULAR PLAYLISTS",

            // PODCASTS ================================================================
            PodcastLatestItems = "FOR YOU",
            PodcastAlbums = "ZEPHYR PODCAST ALBUMS", 
            PodcastEpisodes ="EPISODES",
            PodcastOnRadiosPage = "LATEST PODCASTS",

            // NEWS ====================================================================
            NewsFeatured = "SOME INFO, YOU SHOULD KNOW",
            NewsCategory = "CATEGORIES", 
            NewsFirstRowCategories = "DAILY THINGS",
            NewsSecondRowCategories = "COLOR YOUR LIFE",
            NewsLatest = "FRESH, WITHOUT FILTER",
            NewsRelated = "RELATED NEWS",
            NewsOnRadiosPage = "THAT'S WHAT HAPPENED IN SHOWBIZ",
            NewsBookmarked = "MY BOOKMARKS",
            
            // MARKETING ===============================================================
            MarketingFeatured = "PLAY", 
            MarketingCategories = "CATEGORIES",
            MarketingRequirements = "YOUR STARS",
            MarketingIWannaPlay = "LETS PLAY!",
            MarketingLastName = "First name",
            MarketingFirstName = "Last name",
            MarketingEmailAddress = "Your email address",
            MarketingPromotionRulesLink = "RULES",
            MarketingIAcceptPromotionRules = "I accept the promotion rules:",
            MarketingPromotionDialogName = "Play with us!",
            MarketingPromotionErrorEmailAddressInvalid = "Invalid email address. Please make sure your email address is valid to able to move further!", 
            MarketingPromotionErrorFullNameInvalid = "Invalid fullname. Try it again!",
            MarketingPromotionErrorAlreadyRegistered = "You have already playing! You have nothing else to do, just wait until we draw a winner! :)",
            MarketingPromotionErrorUnknown = "Something is wrong here. The problem is maybe on our side, but please check your internet connection as well!",
            MarketingPromotionInfoRegistered = "Thanks for play with us! We will contact you via email when you have been drawn!",
            MarketingPromotionInfoBannerRegistered = "Thanks for play with us!  Enhance your chance to win and listen to the next announcement!",
            MarketingPromotionInfoRegistrationInProgress = "Registering to the promotion is in progress... :) It could take several seconds!",

            // FAVORITES ===============================================================
            FavoritesSubscribe = "Subscribe",
            FavoritesUnsubscribe = "Unsubscribe",
            FavoritesSubscribeInProgress = "Subscribe...",
            FavoritesUnsubscribeInProgress = "Unsubscribe...",
            FavoritesContinueListening = "CONTINUE LISTENING", 
            FavoritesSubsciptions = "SUBSCRIPTIONS",
            FavoritesMarkAsFavorite = "Add to favorites",
            FavoritesRemoveFromFavorites = "Remove from favorites",
            FavoritesBookmark = "Read later",
            FavoritesRemoveFromBookmarkedItems = "Remove from bookmarks",
            FavoritesLabel = "Favorites",

            // SETTINGS ================================================================
            Settings = "SETTINGS",
            SettingsAudio = "AUDIO",
            SettingsAudioQuality = "Audio quality:",
            SettingsAudioQualityMobile = "64 AAC - Mobile",
            SettingsAudioQualitySD = "128 - SD",
            SettingsAudioQualityNormal = "192 - Normal",
            SettingsAudioQualityHD = "320 - HD",
            SettingsGeneral = "GENERAL",
            SettingsFeedback = "Send feedback",
            SettingsFeedbackMailSubject = "Feedback about the app",
            SettingsTermsAndConditions = "Terms and conditions",
            SettingsPrivacyPolicy = "Privacy policy",
            SettingsCookiePolicy = "Cookie-policy",
            SettingsApplicationVersion = "Application version",
            SettingsContact = "Contact",
            SettingsCopyrightInfo = "Copyright Zephyr Media Ltd. " + DateTime.Today.Year + " " + Environment.NewLine + "All rights reserved",

	        // COMMON TEXTS ============================================================
	        ShowLess = "...LESS",
	        ShowMore = "MORE...",
            Downloadable = "Download",
            PreviousNowPlaying = "PREVIOUS",
	        NextNowPlaying = "UP NEXT",
	        Minutes = "minute(s)",
	        Hours = "hour(s)",
            Video = "VIDEO",
            Share = "Share",
            GenderMale = "Male",
            GenderFemale = "Female",
            City = "City",
            Categories = "Category",

            // MESSAGES ================================================================
            // Warnings ------------------------------------------------------------------------
            MessageWarningErrorPlayingAudio = "We've got lost! This stream is not working at this moment.",
            MessageWarningNoAvailableNetworkDevice = "No network device! Please check it on your device, to work properly, applications online network connection.",
	        MessageWarningNoInternetConnection = "No  internet! Just a second and comeback soon!",
            MessageWarningChannelNotAvailable = "The channel is not available at this moment! Please try again later! Send us a feedback if it's occured too long.",
		    MessageWarningNoMailSoftwareInstalled = "Mail with us! hello@zephyrtunes.example",
            MessageWarningHighNetworkTraffic = "This audio quality gives a better experience, but in the case of metered network connections, this could cause high network traffic. Set audio quality to SD to able to spend much more time with our app on limited networks.",
            MessageWarningHDQualityAvailable = "For better experience, listen in HD! Check it in the settings!",

            // Validation Erros -------------------------------------------------------------
            MessageValidationErrorUserName = "Minimum one character.",
            MessageValidationErrorEmail = "Email address is invalid.", 
            MessageValidationErrorFirstName = "Minimum one character.", 
            MessageValidationErrorLastName = "Minimum one character.", 
            MessageValidationErrorPassword = "Password not strong enough (8 characters, lower and uppercase letters and numbers).",
            MessageValidationErrorPasswordNotMatch = "Password not match.",
            MessageValidationErrorPhone = "Phone number is invalid.", 
            MessageValidationErrorAgeGroup = "Birthday is invalid.", 
            MessageValidationErrorGender = "Gender not selected.",
            MessageValidationErrorCountry = "Country is invalid.", 
            MessageValidationErrorAddress = "Address is invalid.", 
            MessageValidationErrorAlreadyRegistered = "User with this email already exists",
            MessageValidationErrorInvalidName = "Name is invalid",
            MessageValidationErrorUserDisabled = "User disabled. Contact us at info@zephyrtunes.example for more information.",
            MessageValidationErrorUserRegisteredButNotConfirmed = "User registered, but not confirmed yet. Check your inbox and confirm your registration!",
            MessageValidationInfoUserRegistered = "User registered.",
            MessageValidationErrorUserNotFound = "No user with this email",
            MessageValidationErrorWrongPassword = "Invalid password",
            MessageValidationErrorRequestNotFound = "The request was not found",
            MessageValidationErrorMustAcceptTermsAndConditions = "You must accept Terms and Conditions to continue.",
            MessageValidationErrorUnknown = "Something went wrong, try it again later!",
            MessageValidationInfoRenewalEmailSent = "Password renewal information sent to your email!",
            MessageValidationInfoPasswordSuccessfullyChanged = "Password successfully changed! You are able to login now with the new password.",
            MessageValidationInfoSuccessfullyChanged = "Changes successfully changed!",
            MessageValidationInfoSuccessfullySentDeletionRequest = "We sent you an email to confirm account deletion!",
            MessageValidationInfoSuccessfullyAcceptCoupon = "Alright! :) Our colleagues will contact you soon!",

            // Copied Message -------------------------------------------------------------
            MessageInfoCodeCopiedToClipboard = "Your coupon code has been copied to the clipboard.",

            // Dialogs -------------------------------------------------------------------------
            DialogAlert = "Warning!",
	        DialogOK = "OK",
            DialogNext = "Next",
            DialogCancel = "Cancel",
            DialogAgree = "Agree!",
            DialogYes = "Igen",
            DialogBack = "Vissza",

            // Loading layout -------------------------------------------------------------
            PageLoadingError = "Cannot connect to the server.",
            PageLoadingRetry = "Retry",
            PageLoadingEmpty = "Oops! There is no content here.",

            // EMAILS ------------
            TemplateEmailConfirmation = "Confirm registration",
            TemplateEmailWelcome = "Welcome on board",
            TemplateEmailForgotPassword = "Forgotten password",
            TemplateEmailGoodbye = "Confirm account deletion",
            TemplateEmailClubcardLevelReached = "Thank you for staying with us! :)",
            TemplateEmailClubcardCouponCode = "Your coupon has arrived.",
	        
	        // AUTHENTICATION ==========================================================
	        AuthenticationRegistration = "Register",
	        AuthenticationLogin = "Login",
	        AuthenticationLogout = "Logout",
	        AuthenticationLogoutMessage = "Do you really want to logout?",
	        AuthenticationLoginNow = "Login", 
	        AuthenticationCreateAFreeAccount = "Create a free account",
	        AuthenticationRegisterNow = "Register",

	        AuthenticationProfile = "PROFILE",
	        AuthenticationUpdateData = "Profile",
            AuthenticationKeepMeSignedIn = "Keep me signed in",
	        AuthenticationForgotPassword = "Forgot password",
	        AuthenticationChangePassword = "Change password",
	        AuthenticationSendNow = "Send",
	        AuthenticationModify = "Modify",
		    AuthenticationDelete = "Delete account",
	        
	        AuthenticationAlreadyHaveAnAccount = "Already have an account?",
	        AuthenticationDontHaveAnAccount = "Don't have an account?",
	        AuthenticationRegisterHere = "Register here",
	        AuthenticationLoginHere = "Login here",
	        
	        AuthenticationLoginName = "Username",
	        AuthenticationFirstName = "First name",
	        AuthenticationLastName = "Last name",
	        AuthenticationEmail = "Email",
	        AuthenticationPassword = "Password",
	        AuthenticationConfirmPassword = "Confirm password",
            AuthenticationAgeGroup = "Age",
		    AuthenticationGender = "Gender",
            AuthenticationCountry = "Country",
	        AuthenticationAddress = "Address",
	        AuthenticationPhone = "Phone",

            AuthenticationLoginMessage = "Sign in to continue enjoying radio, live playlists and podcasts",
            AuthenticationRegistrationMessage = "Create an account to continue enjoying radio, live playlists and podcasts",
            AuthenticationRegistrationWeNeedAdditionalData = "We need some additional information to activate your Zephyr Tunes account.",
            AuthenticationForgotPasswordMessage = "Type your email address and we send you the instructions via email to get back your account.",
            AuthenticationChangePasswordMessage = "Type your new password to reach your account again.",
            AuthenticationSubscribeToNewsletter = "Can we send you newsletters?",
            AuthenticationIAcceptTheTermsAndConditions = "By clicking on ‘Create a Free Account’, you agree to the Zephyr Tunes Terms and Conditions. To learn more about how Zephyr Tunes collects, uses, shares and protects your personal data, please read the following documents: ",
		    AuthenticationUnsubscribeFromNewsletterTitle = "Unsubscribe from newletter",
            AuthenticationUnsubscribeFromNewsletterMessagePart1 = "You have successfully unsubscribe from our newsletter.",
		    AuthenticationUnsubscribeFromNewsletterMessagePart2 = "If you want to get updats from us later, you could visit your Profile and you could enable it again.",
            AuthenticationDialogDeleteTitle = "Delete account",
	        AuthenticationDialogDeleteMessage = "Are you sure you want to delete your account?",
            AuthenticationUserDeletedMessage = "Your account successfully deleted!",

            // ON BOARDING ============================================================
            OnBoardingStart = "GO",
            OnBoardingWelcomeTitle = "HELLO",
            OnBoardingWelcomeContent = "Welcome to the home of unlimited music. We hope you will enjoy our collection.",
            OnBoardingLoginTitle = "PROFILE",
            OnBoardingLoginContent = "It is worth creating an account now, you can achieve more from our application.",
            OnBoardingPodcastTitle = "PODCASTS",
            OnBoardingPodcastContent = "Continue any podcast wherever you are.",
            OnBoardingPlaylistTitle = "PLAYLISTS",
            OnBoardingPlaylistContent = "Create your own playlists.",
            OnBoardingNewsTitle = "NEWS",
            OnBoardingNewsContent = "Bookmark news to read later.",
            OnBoardingFavoritesTitle = "FAVORITES",
            OnBoardingFavoritesContent = "Mark items as favorites and you'll be always informed when new content comes up.",
            OnBoardingLetsStartTitle = "LET'S START",
            OnBoardingLetsStartContent = "Let's start something new! Enjoy!",

            OnBoardingSoonYouHaveToLogin = "Soon you will have to sign in.",
            OnBoardingCreateYourFreeAccount = "Create your FREE account now to have access all the contents!",
            OnBoardingPodcast = "Free unlimited access to channels, playlists and podcasts",
            OnBoardingSubscribe = "Subscribe your favorite podcasts",      
            OnBoardingFavorites = "Mark items as favorites and you'll be always informed when new content comes up",
            OnBoardingCreateAccount = "CREATE AN ACCOUNT",  
            OnBoardingLogin = "LOGIN",
            OnBoardingMaybeLater = "MAYBE LATER",

            // VOTE ===================================================================
            VotePrevious = "Previous",
            VoteNext = "Next",
            VoteSubmit = "Vote",
            VoteAuthenticationNeeded = "You have to login to be able to vote!",
            VoteNoPoll = "There is no poll at the moment.",
            VoteSucceeded = "Your vote has been registered! Thank you!",
            VoteAlreadySucceeded = "You have already voted!",

            // BANNER =================================================================
            BannerOptions = "Banner",
            BannerAdvertiseHere = "Advertise here",
            BannerMediaOffer = "Media offer",
            BannerHide = "Hide",

            // Clubcard -------------------------------------------------------------
            ClubcardSpecialDiscount = "SPECIAL DISCOUNTS:",
            ClubcardPartnersAndDiscountsLabel = "PARTNERS AND DISCOUNTS:",
            ClubcardListeningTime = "Your listening time:",
            ClubcardNextLevel = "Next level:",
            ClubcardKeepVIPLevel = "Keep VIP:",
            ClubcardAlreadyInUse = "ACTIVATED",
            ClubcardAcceptCoupon = "I WANT IT",
            ClubcardNotAvailableYet = "AVAILABLE FROM {0}",
            ClubcardUsageDescription = "In the last {0} days:",
            ClubcardCouponCode = "Coupon code: {0}"
        };
    }
}
