/*
 * Connects Firebase push notification events to in-app navigation and subscribes the device to one
 * topic for each notification topic value. The instance, usually reached through the lazily
 * created Current, resolves the navigator when constructed and, on every platform except iOS,
 * attaches its handlers to the plugin's events, which the finalizer detaches again. A tapped
 * notification is checked for its topic and content id and then handed to the navigator. A token
 * refresh repeats the topic subscription, and a deleted notification clears the remaining ones.
 */
using Common.Constants;
using Common.Enumerators.PushNotifications;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using Plugin.FirebasePushNotification;
using System;
using System.Linq;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public sealed class NotificationService : INotificationService
    {
        #region Attributes

        /// <summary>
        /// Lazy&lt;T&gt; builds the instance on the first read of Current, using its default
        /// thread-safe mode, so every read of Current returns the same instance.
        /// </summary>
        private static readonly Lazy<NotificationService> lazyNotifiactionService =
                    new Lazy<NotificationService>(() => new NotificationService());

        private INavigatorService navigatorService;

        #endregion Attributes

        #region Properties

        public static NotificationService Current => lazyNotifiactionService.Value;

        #endregion Properties

        #region Constructors

        public NotificationService()
        {
            // Construction fails with ArgumentNullException if the locator returns no navigator,
            // so the navigator must be registered before Current is first read.
            navigatorService = ViewModelLocator.ResolveService<INavigatorService>()
                ?? throw new ArgumentNullException(nameof(INavigatorService));

            if (Device.RuntimePlatform != Device.iOS)
            {
                CrossFirebasePushNotification.Current.OnNotificationReceived += this.CrossFirebasePushNotification_OnNotificationReceived;
                CrossFirebasePushNotification.Current.OnNotificationOpened += this.CrossFirebasePushNotification_OnNotificationOpened;
                CrossFirebasePushNotification.Current.OnNotificationAction += this.CrossFirebasePushNotification_OnNotificationAction;
                CrossFirebasePushNotification.Current.OnNotificationDeleted += this.CrossFirebasePushNotification_OnNotificationDeleted;
                CrossFirebasePushNotification.Current.OnTokenRefresh += this.CrossFirebasePushNotification_OnTokenRefresh;
            }
        }

        ~NotificationService()
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                CrossFirebasePushNotification.Current.OnNotificationReceived -= this.CrossFirebasePushNotification_OnNotificationReceived;
                CrossFirebasePushNotification.Current.OnNotificationOpened -= this.CrossFirebasePushNotification_OnNotificationOpened;
                CrossFirebasePushNotification.Current.OnNotificationAction -= this.CrossFirebasePushNotification_OnNotificationAction;
                CrossFirebasePushNotification.Current.OnNotificationDeleted -= this.CrossFirebasePushNotification_OnNotificationDeleted;
                CrossFirebasePushNotification.Current.OnTokenRefresh -= this.CrossFirebasePushNotification_OnTokenRefresh;
            }
        }

        #endregion Constructors


        #region Methods

        public void RegisterForPushNotificationTopics()
        {
            // Each enum value's name is lowercased to form a topic; for example, RadioItem becomes
            // radioitem.
            var topics = (from EPushNotificationTopic pushNotificationTopic
                          in Enum.GetValues(typeof(EPushNotificationTopic))
                          select pushNotificationTopic.ToString().ToLower()).ToArray();

            Console.WriteLine($"Registering topics: {string.Join(",", topics)}");

            if (Device.RuntimePlatform != Device.iOS)
            {
                // Subscription happens only off iOS; on iOS the topics are built and logged, but
                // nothing is subscribed here.
                CrossFirebasePushNotification.Current.Subscribe(topics);

                Console.WriteLine($"Registered topics: {string.Join(", ", CrossFirebasePushNotification.Current.SubscribedTopics)}");
            }
        }

        private void CrossFirebasePushNotification_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
        }

        public void CrossFirebasePushNotification_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            // All four keys must be present with string values, though only the topic and the
            // content id are used; a notification missing the slug or the deep link is ignored.
            if (e.Data.TryGetValue(PushNotificationsConstants.Topic, out var topicId)
                && e.Data.TryGetValue(PushNotificationsConstants.ContentSlug, out var contentSlug)
                && e.Data.TryGetValue(PushNotificationsConstants.ContentId, out var contentId)
                && e.Data.TryGetValue(PushNotificationsConstants.DeepLink, out var deepLink)
                && topicId is string topicIdString
                && contentSlug is string
                && contentId is string contetIdString
                && deepLink is string)
            {
                // The topic is parsed ignoring case, so a lowercase name such as radioitem still
                // matches, and the content id must parse as a Guid.
                if (Enum.TryParse<EPushNotificationTopic>(topicIdString, true, out var topic) && Guid.TryParse(contetIdString, out var guid))
                {
                    // The returned task is not awaited, so the handler returns at once; failures
                    // are reported inside the navigator's own catch.
                    navigatorService.NavigateByPushNotificationDataAsync(topic, guid).ConfigureAwait(false);
                }
            }
        }

        private void CrossFirebasePushNotification_OnNotificationAction(object source, FirebasePushNotificationResponseEventArgs e)
        {
        }

        private void CrossFirebasePushNotification_OnNotificationDeleted(object source, FirebasePushNotificationDataEventArgs e)
        {
            // Dismissing one notification clears all notifications shown by the plugin.
            CrossFirebasePushNotification.Current.ClearAllNotifications();
        }

        private void CrossFirebasePushNotification_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            // Each token refresh repeats the full topic subscription for the new token.
            RegisterForPushNotificationTopics();
        }

        #endregion Methods
    }
}
