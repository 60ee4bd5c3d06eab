/*
 * Nine push notification topics numbered 0 to 8, with General at 0 as the default.
 */
using System;

namespace Common.Enumerators.PushNotifications
{
    public enum EPushNotificationTopic
    {
        General,

        RadioItem,

        NewsByCategory,

        NewsContent,

        PodcastAlbum,

        PodcastContent,

        PlaylistContent,

        Promotion,

        Version
    }
}
