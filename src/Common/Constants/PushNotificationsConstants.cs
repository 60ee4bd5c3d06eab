/*
 * Groups the key names that push-notification payload values are stored and looked up under.
 */
namespace Common.Constants
{
    public class PushNotificationsConstants
    {
        public PushNotificationsConstants()
        {
        }

        /// <summary>
        /// These keys are static but not readonly, so any code can reassign them for the whole
        /// process.
        /// </summary>
        public static string Topic = "Topic";
        public static string ContentSlug = "ContentSlug";

        public static string ContentId = "ContentId";
        public static string DeepLink = "DeepLink";
        public static string Link = "Link";
    }
}
