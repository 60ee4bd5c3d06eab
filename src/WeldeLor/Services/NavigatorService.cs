/*
 * Turns a push notification's topic and optional content id into in-app navigation. The single
 * method starts a task that first polls until the navigation and carousel delegates held by
 * NavigationHelper and RadioCarouselHelper are assigned, then switches on the topic. Radio items
 * go to the Channels page and select the matching radio once the radios view model reports it has
 * loaded. The other topics push a new page view model built from the id. The whole wait is limited
 * by navigateTimeout, and any exception reaching the method is reported to App Center Crashes
 * rather than rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.PushNotifications;
using Common.Helpers;
using Common.ViewModels.Radios;
using WeldeLor.Enumerators.General;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Utils;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using WeldeLor.ViewModels.Playlist;
using WeldeLor.ViewModels.Podcast;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public class NavigatorService : INavigatorService
    {
        /// <summary>
        /// Milliseconds given to the whole navigation, including the waits for delegates and for
        /// loaded radios; 10000 becomes a 10-second TimeSpan below.
        /// </summary>
        private int navigateTimeout = 10000;

        public NavigatorService()
        {
        }

        public async Task NavigateByPushNotificationDataAsync(EPushNotificationTopic pushNotificationTopic,
            Guid? contentId)
        {
            try
            {
                // Task.Factory.StartNew with an async lambda returns a Task<Task>, so it is
                // unwrapped and the timeout applies until navigation finishes.
                await TaskUtils.TimeoutAfter(Task.Factory.StartNew(async () =>
                {
                    // Polls every 250 ms because a notification tap can arrive before the app has
                    // assigned these shared delegates; the loop has no exit other than all three
                    // becoming non-null.
                    while (NavigationHelper.NavigationPushAction == null ||
                           NavigationHelper.NavigationToPageAction == null ||
                           RadioCarouselHelper.ForceSelectItem == null)
                    {
                        await Task.Delay(250);
                    }

                    switch (pushNotificationTopic)
                    {
                        case EPushNotificationTopic.RadioItem:
                            // Navigate to Channel page
                            NavigationHelper.NavigationToPageAction?.Invoke(ENavigationPage.Channels);

                            //Get StartPageViewModel and RadiosPageViewModel
                            var startPageViewModel =
                                ViewModelLocator.ResolveService<StartPageViewModel>();

                            if (startPageViewModel != null)
                            {
                                // A null RadiosPageViewModel counts as not loaded, so this waits
                                // in 500 ms steps both for the view model to exist and for it to
                                // finish loading; searching RadioItems earlier could miss the
                                // radio.
                                while (!(startPageViewModel.RadiosPageViewModel?.IsLoaded ?? false))
                                {
                                    await Task.Delay(500);
                                }

                                var radiosPageViewModel = startPageViewModel.RadiosPageViewModel;
                                // Looks up the radio whose Id equals the notification's content
                                // id; when none matches, the Channels page stays open with no
                                // radio selected.
                                var radio = radiosPageViewModel?.RadioItems
                                    .FirstOrDefault((RadioViewModel radioItem) => radioItem.Id == contentId);

                                if (radio != null)
                                {
                                    // Set RadiosPageViewodel.SelectedRadio
                                    startPageViewModel.RadiosPageViewModel.SelectedRadio = radio;

                                    // Trigger radios carousel view
                                    Application.Current.Dispatcher.BeginInvokeOnMainThread(() =>
                                    {
                                        // The body runs inside the StartNew task, so the carousel
                                        // selection is queued onto the main thread; it runs after
                                        // SelectedRadio has already been set above.
                                        RadioCarouselHelper.ForceSelectItem.Invoke(radio);
                                    });
                                }
                            }

                            break;
                        case EPushNotificationTopic.NewsByCategory:
                            // Navigate to PostListByCategoryView
                            NavigationHelper.NavigationPushAction.Invoke(new PostListByCategoryViewModel(contentId));
                            break;
                        case EPushNotificationTopic.NewsContent:
                            // Navigate to PostContentView
                            NavigationHelper.NavigationPushAction.Invoke(new PostContentViewModel(contentId));
                            break;
                        case EPushNotificationTopic.PodcastAlbum:
                            // Navigate to PodcastAlbumView
                            NavigationHelper.NavigationPushAction.Invoke(new PodcastAlbumPageViewModel(contentId.GetValueOrDefault()));
                            break;
                        case EPushNotificationTopic.PodcastContent:
                            // Navigate to PodcastContentView
                            if (contentId.HasValue && contentId != Guid.Empty)
                            {
                                NavigationHelper.NavigationPushAction.Invoke(
                                    new PodcastContentPageViewModel(contentId.Value));
                            }

                            break;
                        case EPushNotificationTopic.PlaylistContent:
                            // Navigate to PlaylistContentView
                            if (contentId.HasValue && contentId != Guid.Empty)
                            {
                                NavigationHelper.NavigationPushAction.Invoke(
                                    new PlaylistContentPageViewModel(contentId.Value));
                            }

                            break;
                        case EPushNotificationTopic.Promotion:
                            // Promotions open the same post content page as NewsContent, built
                            // from the notification's content id.
                            NavigationHelper.NavigationPushAction.Invoke(new PostContentViewModel(contentId));
                            break;
                        // Topics without a case navigate nowhere, and the task still completes
                        // with true.
                        default:
                            break;
                    }

                    // TimeoutAfter waits for a task with a result.
                    return true;
                }).Unwrap(), TimeSpan.FromMilliseconds(navigateTimeout), default(CancellationToken));
            }
            catch (Exception ex)
            {
                // The report carries the topic name and the id, or an empty string when there is
                // no id, so a failure can be tied to the notification that caused it.
                System.Collections.Generic.Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Description", "There was an error while navigate to content by push notification data." },
                    { "pushNotificationTopic", pushNotificationTopic.ToString() },
                    { "contentId", contentId?.ToString() ?? string.Empty }
                };

                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, properties);
            }
        }
    }
}
