/*
 * Holds app-wide settings as public static fields rather than constants, so any code can read or
 * reassign them at run time. The policy, rules and contact links are built from webUrl by static
 * initializers when the class is first used, so reassigning webUrl afterwards leaves them
 * unchanged.
 */
using System;
using Xamarin.Forms.Internals;

namespace WeldeLor.Constants
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping these fields.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConstantsSystem
    {
        // SERVER ADDRESSES =====================================
        public static string serverRESTUri = "https://app.radio-app.example:5000";
        /// <summary>
        /// Same value as the REST address, but kept as its own field so it can be changed
        /// separately.
        /// </summary>
        public static string serverWebsocketUri = "https://app.radio-app.example:5000";

        // Optimole image handler
        public static string optimoleHandler = "https://YOUR_OPTIMOLE_ACCOUNT_ID.i.optimole.com/w:{0}/h:{1}/q:{2}/{3}{4}";

        /// <summary>
        /// JPG quality percentage; the handler template above has a q: slot for a quality value.
        /// </summary>
        public static int optimoleJPGQualityInPercentage = 70;

        // ======================================================

        public static string feedbackEmailAddress = "hello@radio-app.example";

        public static string webUrl = "https://radio-app.example/";

        public static string advertiseHereUrl = "https://media-partner.example/mediaajanlatunk/";
        public static string mediaOfferUrl = "https://media-partner.example/hirdetes/mediaajanlat/mediaajanlat.pdf";

        /// <summary>
        /// webUrl ends in a slash, so each path segment is appended directly with no extra
        /// separator.
        /// </summary>
        public static string termsAndConditionsUrl = webUrl + "termsandconditions";
        public static string privacyPolicyUrl = webUrl + "privacypolicy";
        public static string cookiePolicyUrl = webUrl + "cookiepolicy";

        public static string promotionRulesUrl = webUrl + "jatekszabalyok";

        public static string contactUrl = webUrl + "kapcsolat";

        // Connection timeout in seconds
        public static TimeSpan connectionTimeout = TimeSpan.FromSeconds(10);

        public static bool isChannelStartedAutomatically = false;

        public static bool isAnalyticsTrackingEnabled = true;

        public static string promotionPassword = "PROMOTION_PASSWORD_PLACEHOLDER";
    }
}
