/*
 * Wraps the shared MediaManager player (CrossMediaManager.Current) behind IAudioService, playing
 * single streams, podcasts and playlists, and passing player events back to callers through the
 * StateChanged, PositionChanged and MediaChanged delegates. Player events come in through the
 * MediaManager_* handlers, which turn queue items into MediaItemViewModel objects, save podcast
 * positions and refresh the system notification. SetPlaybackState keeps the local MediaPlayerState
 * and runs a 10-second buffering watchdog whose cancellation token is replaced on every
 * non-buffering state. Radiovision (non-audio) state goes out over MessagingCenter after each
 * playback start and whenever a matching request message arrives.
 */
using MediaManager;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Queue;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Models.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Common.Constants;
using Common.ViewModels.General;
using Common.ViewModels.Radios;
using Common.Enumerators.Settings;
using WeldeLor.Controls;
using WeldeLor.Constants;

namespace WeldeLor.Services
{
    /// <summary>
    /// Preserve(AllMembers) keeps the linker from stripping members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AudioService : IAudioService
    {
        /// <summary>
        /// Used only to read a podcast's saved last position.
        /// </summary>
        private ISettingsService settingsService;

        private readonly IPodcastService podcastService;

        /// <summary>
        /// Cancels the buffering watchdog started in SetPlaybackState. It is cancelled and replaced
        /// on each non-buffering state, so later watchdogs always get a fresh, uncancelled token.
        /// </summary>
        private CancellationTokenSource stateChangedCancellationToken = new CancellationTokenSource();

        public Guid? MediaId
        {
            // Items are queued with Id set to the view model's Guid as a string, so this parses it
            // back. It is null when the current item is not an IContentItem, has no id, or its id
            // is not a Guid.
            get => Guid.TryParse((MediaItem as IContentItem)?.Id ?? string.Empty, out Guid guid) ? guid : null;
        }

        public string MediaName => MediaItem?.Album;

        /// <summary>
        /// Every item-level property here reads the player's current queue item, so they change as
        /// soon as the queue moves on.
        /// </summary>
        public IMediaItem MediaItem => CrossMediaManager.Current.Queue.Current;

        /// <summary>
        /// True for HLS items, which are what the code treats as radiovision.
        /// </summary>
        public bool IsRadiovision => MediaItem?.MediaType == MediaType.Hls;

        public bool IsPlaylist { get; private set; }

        public bool IsPodcast { get; private set; }

        /// <summary>
        /// Local copy of the state last passed to SetPlaybackState. It can differ from
        /// CrossMediaManager.Current.State, for example Buffering is set before the player has
        /// started.
        /// </summary>
        public MediaPlayerState MediaPlayerState { get; private set; }

        public Func<MediaPlayerState, Task> StateChanged { get; set; }

        public Func<TimeSpan, TimeSpan, Task> PositionChanged { get; set; }

        public Func<MediaItemViewModel, Task> MediaChanged { get; set; }

        public AudioService(ISettingsService settingsService, IPodcastService podcastService)
        {
            this.settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            this.podcastService = podcastService ?? throw new ArgumentNullException(nameof(podcastService));

            // A failed item is retried up to 5 times before the player skips to the next queued
            // item.
            CrossMediaManager.Current.PlayNextOnFailed = true;
            CrossMediaManager.Current.MaxRetryCount = 5;
            CrossMediaManager.Current.MetadataChanged += MediaManager_MetadataChanged;
            CrossMediaManager.Current.MediaItemChanged += MediaManager_MediaItemChanged;
            CrossMediaManager.Current.MediaItemFailed += MediaManager_MediaItemFailed;
            CrossMediaManager.Current.PositionChanged += MediaManager_PositionChanged;
            CrossMediaManager.Current.StateChanged += MediaManager_StateChanged;

            // Other parts of the app can ask whether a given radio is showing radiovision. The
            // request is only answered when its RadioId matches the id of the item now playing.
            MessagingCenter.Subscribe<object, RadiovisionStateRequestMessage>(this, "RadiovisionStateRequest", delegate (object _, RadiovisionStateRequestMessage message)
            {
                if (MediaId == message.RadioId)
                {
                    AdvertiseRadiovisionState(IsRadiovision);
                }
            });
        }

        /// <summary>
        /// Detaches every handler added in the constructor and disposes the shared player, so the
        /// player is unusable after this instance is finalized.
        /// </summary>
        ~AudioService()
        {
            MessagingCenter.Unsubscribe<object, RadiovisionStateRequestMessage>(this, "RadiovisionStateRequest");
            CrossMediaManager.Current.MetadataChanged -= MediaManager_MetadataChanged;
            CrossMediaManager.Current.MediaItemChanged -= MediaManager_MediaItemChanged;
            CrossMediaManager.Current.MediaItemFailed -= MediaManager_MediaItemFailed;
            CrossMediaManager.Current.PositionChanged -= MediaManager_PositionChanged;
            CrossMediaManager.Current.StateChanged -= MediaManager_StateChanged;
            CrossMediaManager.Current.Dispose();
        }

        /// <summary>
        /// The player's state is copied straight through, so a Buffering report also starts the
        /// 10-second watchdog.
        /// </summary>
        private void MediaManager_StateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                SetPlaybackState(e.State);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only live streams are reported here, because their artist and title change while the
        /// same queue item keeps playing. The event's values are preferred and the queue item's
        /// values are the fallback.
        /// </summary>
        private void MediaManager_MetadataChanged(object sender, MetadataChangedEventArgs e)
        {
            try
            {
                if (MediaItem == null || !MediaItem.IsLive)
                {
                    return;
                }

                HandleMediaChanged(new MediaItemViewModel
                {
                    Id = MediaId ?? Guid.Empty,
                    IsLive = MediaItem.IsLive,
                    Name = MediaName,
                    Artist = e.MediaItem?.Artist ?? MediaItem.Artist,
                    Title = e.MediaItem?.Title ?? MediaItem.Title,
                    CoverArtUrl = MediaItem.ImageUri,
                    Length = CrossMediaManager.Current.Duration,
                    Position = CrossMediaManager.Current.Position,
                    Type = MediaItem.MediaType == MediaType.Audio ? EStreamType.Normal : EStreamType.HLS,
                    Format = MediaItem.MediaType == MediaType.Audio ? EStreamFormat.Unknown : EStreamFormat.Video,
                });
            }
            catch (Exception)
            {
            }
        }

        private void MediaManager_PositionChanged(object sender, MediaManager.Playback.PositionChangedEventArgs e)
        {
            try
            {
                if (MediaItem == null) 
                {
                    return;
                }

                // Length is the larger of Duration and Position, so a live stream with a zero
                // duration never reports a position past its length. For example, Duration 0 and
                // Position 3 min give length 3 min.
                TimeSpan length = CrossMediaManager.Current.Duration < CrossMediaManager.Current.Position ? CrossMediaManager.Current.Position : CrossMediaManager.Current.Duration;
                PositionChanged?.Invoke(CrossMediaManager.Current.Position, length);

                // Podcast progress is broadcast and saved on every position tick. The save is not
                // awaited, so handler exceptions cannot come from it.
                if (IsPodcast)
                {
                    MessagingCenter.Send("AudioService", "AudioPositionChanged", new AudioPositionChangedMessage 
                    { 
                        ItemId = MediaId ?? Guid.Empty, 
                        Position = CrossMediaManager.Current.Position 
                    });

                    podcastService.SetPodcastStateAsync(MediaId, CrossMediaManager.Current.Position).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs whenever the queue moves to another item. Any non-audio type (video or HLS) is
        /// advertised as radiovision.
        /// </summary>
        private void MediaManager_MediaItemChanged(object sender, MediaItemEventArgs e)
        {
            try
            {
                AdvertiseRadiovisionState(e.MediaItem.MediaType != MediaType.Audio);

                MediaItemViewModel mediaItem = new MediaItemViewModel
                {
                    Id = MediaId ?? Guid.Empty,
                    IsLive = e.MediaItem.IsLive,
                    Name = MediaName,
                    Artist = e.MediaItem.Artist,
                    Title = e.MediaItem.Title,
                    CoverArtUrl = e.MediaItem.ImageUri,
                    Length = CrossMediaManager.Current.Duration,
                    Position = CrossMediaManager.Current.Position,
                    Type = e.MediaItem?.MediaType == MediaType.Audio ? EStreamType.Normal : EStreamType.HLS,
                    Format = e.MediaItem?.MediaType == MediaType.Audio ? EStreamFormat.Unknown : EStreamFormat.Video
                };

                HandleMediaChanged(mediaItem);

                // Live audio is skipped here. Its notification text is refreshed through metadata
                // updates instead.
                if (e.MediaItem != null && !(e.MediaItem.IsLive && e.MediaItem.MediaType == MediaType.Audio))
                {
                    UpdateNotificationAsync(e.MediaItem).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The warning is shown unless the failed item is an already-downloaded HLS item. The local
        /// state falls back to Stopped only when the player is not still playing, for example after
        /// PlayNextOnFailed has moved on to a working item.
        /// </summary>
        private void MediaManager_MediaItemFailed(object sender, MediaItemFailedEventArgs e)
        {
            if (e.MediaItem.MediaType != MediaType.Hls || e.MediaItem.DownloadStatus != DownloadStatus.Downloaded)
            {
                DependencyService.Get<IMessageHelper>().ShowShortAlert(Language.Current.MessageWarningErrorPlayingAudio);
            }

            if (CrossMediaManager.Current.State != MediaPlayerState.Playing)
            {
                SetPlaybackState(MediaPlayerState.Stopped);
            }
        }

        /// <summary>
        /// Resumes when the local state is Paused. Otherwise the current queue item is restarted
        /// from a stopped player. With no current item it only sends the radiovision message.
        /// </summary>
        public async Task PlayAsync()
        {
            try
            {
                AdvertiseRadiovisionState(IsRadiovision);

                if (MediaPlayerState is MediaPlayerState.Paused)
                {
                    await CrossMediaManager.Current.Play();
                    return;
                }
                
                if (MediaItem != null)
                {
                    SetPlaybackState(MediaPlayerState.Buffering);

                    // Stopping first is skipped when the player is already Stopped or Paused.
                    if (CrossMediaManager.Current.State != MediaPlayerState.Stopped && CrossMediaManager.Current.State != MediaPlayerState.Paused)
                    {
                        await CrossMediaManager.Current.Stop();
                    }

                    await CrossMediaManager.Current.Play(MediaItem);
                }
            }
            catch (Exception)
            {
                SetPlaybackState(MediaPlayerState.Stopped);
            }
        }

        /// <summary>
        /// Plays one item on its own. The queue is cleared and then holds only this item.
        /// IsPlaylist and IsPodcast are reset before anything else, so a failure leaves both false.
        /// </summary>
        public async Task PlayAsync(MediaItemViewModel mediaItem)
        {
            try
            {
                SetPlaybackState(MediaPlayerState.Buffering);

                IsPlaylist = false;
                IsPodcast = false;

                // Next and previous buttons only make sense for on-demand items, so they are
                // hidden for live streams.
                CrossMediaManager.Current.Notification.ShowNavigationControls = !mediaItem.IsLive;
                
                if (CrossMediaManager.Current.State != MediaPlayerState.Stopped && CrossMediaManager.Current.State != MediaPlayerState.Paused)
                {
                    await CrossMediaManager.Current.Stop();
                }

                // Turning off ClearQueueOnPlay and clearing the queue by hand makes the platform
                // paths below control the queue contents themselves.
                CrossMediaManager.Current.ClearQueueOnPlay = false;
                CrossMediaManager.Current.Queue.Clear();
                // Live items repeat and on-demand items do not. Shuffle is always turned off for a
                // single item.
                CrossMediaManager.Current.RepeatMode = mediaItem.IsLive ? RepeatMode.All : RepeatMode.Off;
                CrossMediaManager.Current.ShuffleMode = ShuffleMode.Off;

                // The video branch is chosen by Format alone and returns early. IsPodcast stays
                // false and no saved position is used.
                if (mediaItem.Format == EStreamFormat.Video)
                {
                    MediaItem hlsMediaItem = new MediaItem
                    {
                        Id = mediaItem.Id.ToString(),
                        IsLive = mediaItem.IsLive,
                        Artist = mediaItem.Artist,
                        Title = mediaItem.Title,
                        Album = mediaItem.IsLive ? mediaItem.Name : null,
                        ImageUri = await GetOptimizedImageFromCacheAsync(mediaItem.CoverArtUrl),
                        MediaType = GetMediaType(mediaItem),
                        MediaUri = mediaItem.MediaUrl
                    };

                    await CrossMediaManager.Current.Play(hlsMediaItem);
                    AdvertiseRadiovisionState(true);
                    await UpdateNotificationAsync(hlsMediaItem);

                    return;
                }

                // Must be set before the Android branch reads it and before position ticks arrive,
                // since the position handler saves progress only for podcasts.
                IsPodcast = mediaItem.IsPodcast;
                if (Device.RuntimePlatform == Device.Android)
                {
                    TimeSpan startAt = TimeSpan.Zero;
                    // The saved position is stored per item under the key
                    // "<PodcastItemLastPosition>.<item Guid>".
                    if (IsPodcast && settingsService.TryGetSettings(string.Format("{0}.{1}", SettingsKey.PodcastItemLastPosition, mediaItem.Id), out TimeSpan lastPosition))
                    {
                        // Resumes only if under 90% was played. Example: 45 of 60 min is 75%, so
                        // playback starts at 45 min. 57 of 60 min is 95%, so it starts at the
                        // beginning. A zero Length gives an infinite or NaN ratio, which fails the
                        // test, so playback starts at zero.
                        if ((lastPosition / mediaItem.Length * 100f) < 90)
                        {
                            startAt = lastPosition;
                        }
                    }

                    MediaItem audioMediaItem = new MediaItem
                    {
                        Id = mediaItem.Id.ToString(),
                        IsLive = mediaItem.IsLive,
                        Artist = mediaItem.Artist,
                        Title = mediaItem.Title,
                        Album = mediaItem.IsLive ? mediaItem.Name : null,
                        ImageUri = await GetOptimizedImageFromCacheAsync(mediaItem.CoverArtUrl),
                        MediaType = GetMediaType(mediaItem),
                        MediaUri = mediaItem.MediaUrl
                    };

                    // On Android the item is passed straight to Play instead of being added to the
                    // queue first.
                    await CrossMediaManager.Current.Play(audioMediaItem);
                    AdvertiseRadiovisionState(false);

                    MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);

                    // SpinUntil returns true as soon as the player reports any state other than
                    // Playing, and false after 2.5 seconds. A saved position is applied in both
                    // cases.
                    bool buffering = await Task.Run(() =>
                    {
                        return SpinWait.SpinUntil(() =>
                        {
                            return CrossMediaManager.Current.State != MediaPlayerState.Playing;
                        }, TimeSpan.FromSeconds(2.5));
                    });

                    // When buffering is true and no position was saved, this seeks to zero.
                    if (buffering || startAt > TimeSpan.Zero)
                    {
                        await CrossMediaManager.Current.MediaPlayer.SeekTo(startAt);
                    }
                }
                else
                {
                    MediaItem audioMediaItem = new MediaItem
                    {
                        Id = mediaItem.Id.ToString(),
                        IsLive = mediaItem.IsLive,
                        Artist = mediaItem.Artist,
                        Title = mediaItem.Title,
                        Album = mediaItem.IsLive ? mediaItem.Name : null,
                        ImageUri = await GetOptimizedImageFromCacheAsync(mediaItem.CoverArtUrl),
                        MediaType = GetMediaType(mediaItem),
                        MediaUri = mediaItem.MediaUrl
                    };
                    // On other platforms the item is queued and played at index 0, and the saved
                    // position is applied with a direct seek after playback starts.
                    CrossMediaManager.Current.Queue.Add(audioMediaItem);

                    await CrossMediaManager.Current.PlayQueueItem(0);
                    AdvertiseRadiovisionState(false);

                    MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);

                    if (IsPodcast && settingsService.TryGetSettings(string.Format("{0}.{1}", SettingsKey.PodcastItemLastPosition, mediaItem.Id), out TimeSpan lastPosition))
                    {
                        if ((lastPosition / mediaItem.Length * 100f) < 90)
                        {
                            await CrossMediaManager.Current.SeekTo(lastPosition);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetPlaybackState(MediaPlayerState.Stopped);
                Console.WriteLine($"Play - There was an error when trying to start track: {mediaItem}\n{ex}");

                // The URI comes from the player's current queue item, which may not be the item
                // that failed. An empty string is sent when there is none.
                Dictionary<string, string> properties = new Dictionary<string, string> { { "Description", "Play - There was an error when trying to start track." }, { "MediaItem", MediaItem?.MediaUri ?? string.Empty } };
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Replaces the queue with a playlist. queueIndex picks the first track. Without it,
        /// Android starts at the first item and other platforms pick a random index below the queue
        /// count.
        /// </summary>
        public async Task PlayAsync(List<MediaItemViewModel> mediaItems, int? queueIndex = null, bool shouldShuffle = false)
        {
            try
            {
                SetPlaybackState(MediaPlayerState.Buffering);

                CrossMediaManager.Current.Notification.ShowNavigationControls = true;

                if (CrossMediaManager.Current.State != MediaPlayerState.Stopped && CrossMediaManager.Current.State != MediaPlayerState.Paused)
                {
                    await CrossMediaManager.Current.Stop();
                }

                CrossMediaManager.Current.ClearQueueOnPlay = false;
                CrossMediaManager.Current.Queue.Clear();
                CrossMediaManager.Current.AutoPlay = true;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Android plays from the front of the queue, so the list is rotated to put the
                    // chosen item first.
                    mediaItems = RotateMediaItems(mediaItems, queueIndex ?? 0);
                }

                // Each item gets a 200x200 cover URL and a media type from GetMediaType. Unlike
                // the single-item path, Album is not set.
                mediaItems.ForEach(async mediaItem =>
                {
                    MediaItem mediaManagerItem = new MediaItem
                    {
                        Id = mediaItem.Id.ToString(),
                        IsLive = mediaItem.IsLive,
                        Artist = mediaItem.Artist,
                        Title = mediaItem.Title,
                        ImageUri = await GetOptimizedImageFromCacheAsync(mediaItem.CoverArtUrl),
                        MediaType = GetMediaType(mediaItem),
                        MediaUri = mediaItem.MediaUrl,
                    };

                    CrossMediaManager.Current.Queue.Add(mediaManagerItem);
                });

                // Set only after the queue is filled, so an exception while queueing leaves the
                // previous flags in place.
                IsPlaylist = true;
                IsPodcast = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    await CrossMediaManager.Current.Play();
                }
                else
                {
                    // With an empty queue, Random.Next(0, 0) returns 0.
                    await CrossMediaManager.Current.PlayQueueItem(queueIndex ?? new Random().Next(0, CrossMediaManager.Current.Queue.Count));
                }

                AdvertiseRadiovisionState(false);
                MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);

                // Shuffle and repeat are applied after playback has started, and both are either
                // all on or all off.
                if (shouldShuffle)
                {
                    CrossMediaManager.Current.ShuffleMode = ShuffleMode.All;
                    CrossMediaManager.Current.RepeatMode = RepeatMode.All;
                }
                else
                {
                    CrossMediaManager.Current.ShuffleMode = ShuffleMode.Off;
                    CrossMediaManager.Current.RepeatMode = RepeatMode.Off;
                }
            }
            catch (Exception)
            {
                SetPlaybackState(MediaPlayerState.Stopped);
            }
        }

        /// <summary>
        /// The methods from here to PauseAsync pass straight through to the player. They do not
        /// change MediaPlayerState or IsPlaylist and IsPodcast, and they do not catch exceptions.
        /// </summary>
        public async Task PreviousAsync()
        {
            await CrossMediaManager.Current.PlayPrevious();
        }

        public async Task NextAsync()
        {
            await CrossMediaManager.Current.PlayNext();
        }

        /// <summary>
        /// The step size is a player-wide setting, so it stays in place for later step calls.
        /// </summary>
        public async Task BackwardAsync(TimeSpan length)
        {
            CrossMediaManager.Current.StepSizeBackward = length;
            await CrossMediaManager.Current.StepBackward();
        }

        public async Task ForwardAsync(TimeSpan length)
        {
            CrossMediaManager.Current.StepSizeForward = length;
            await CrossMediaManager.Current.StepForward();
        }

        public async Task SeekAsync(TimeSpan position)
        {
            await CrossMediaManager.Current.SeekTo(position);
        }

        public async Task PauseAsync()
        {
            await CrossMediaManager.Current.Pause();
        }

        /// <summary>
        /// Sending null through MediaChanged tells subscribers that nothing is loaded. The
        /// buffering watchdog calls this when it times out.
        /// </summary>
        public async Task StopAsync()
        {
            await CrossMediaManager.Current.Stop();
            HandleMediaChanged(null);
        }

        /// <summary>
        /// Copies display fields from mediaItem onto the current queue item and pushes them to the
        /// system notification. When called from the public overload, mediaItem is the current item
        /// itself, so the copies change nothing.
        /// </summary>
        private async Task UpdateNotificationAsync(IMediaItem mediaItem)
        {
            try
            {
                if (mediaItem != null && MediaItem != null)
                {
                    MediaItem.Artist = mediaItem.Artist;
                    MediaItem.Album = mediaItem.Album;
                    MediaItem.Title = mediaItem.Title;
                    MediaItem.ImageUri = mediaItem.ImageUri;

                    // On Android 11 and later the Display* fields and the metadata bundle are also
                    // filled in, each with the text "Artist - Title".
                    if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 11)
                    {
                        MediaItem.DisplayTitle = mediaItem.Artist + " - " + mediaItem.Title;
                        MediaItem.DisplaySubtitle = mediaItem.Artist + " - " + mediaItem.Title;
                        MediaItem.DisplayDescription = mediaItem.Artist + " - " + mediaItem.Title;
                        MediaItem.DisplayImageUri = await GetOptimizedImageFromCacheAsync(mediaItem.ImageUri);
                        MediaItem.Extras = DependencyService.Get<IMetadataHelper>().GetMetadataBundle(new NowPlayingViewModel { Artist = mediaItem.Artist });
                    }

                    // Clearing the flag before UpdateMediaItem makes the extractor process the
                    // item again, so the notification shows the new values.
                    MediaItem.IsMetadataExtracted = false; 
                    await CrossMediaManager.Current.Extractor.UpdateMediaItem(MediaItem);
                    CrossMediaManager.Current.Notification.UpdateNotification();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a missing current item is checked. A null nowPlayingItem throws, and the exception
        /// is swallowed below.
        /// </summary>
        public async Task UpdateNotificationAsync(NowPlayingViewModel nowPlayingItem)
        {
            try
            {
                if (MediaItem != null)
                {
                    MediaItem.Artist = nowPlayingItem.Artist;
                    MediaItem.Album = nowPlayingItem.Album;
                    MediaItem.Title = nowPlayingItem.Title;
                    MediaItem.ImageUri = nowPlayingItem.CoverArtUrl;

                    await UpdateNotificationAsync(MediaItem);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The delegate's task is not awaited, so exceptions it throws asynchronously are not seen
        /// here.
        /// </summary>
        private void HandleMediaChanged(MediaItemViewModel mediaItem)
        {
            if (MediaChanged != null)
            {
                MediaChanged(mediaItem).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// HLS stream type takes priority over format. Any format other than Video, including
        /// Unknown and unlisted values, maps to Audio.
        /// </summary>
        private MediaType GetMediaType(MediaItemViewModel mediaItem)
        {
            if (mediaItem.Type == EStreamType.HLS)
            {
                return MediaType.Hls;
            }

            return mediaItem.Format switch
            {
                EStreamFormat.Audio or EStreamFormat.Unknown => MediaType.Audio,
                EStreamFormat.Video => MediaType.Video,
                _ => MediaType.Audio,
            };
        }

        /// <summary>
        /// Moves the item at index to the front and keeps the cyclic order. Example: [A,B,C,D] with
        /// index 2 gives [C,D,A,B]. Index 0 or Count returns the same order. A negative or larger
        /// index throws from GetRange, and the caller catches that and sets Stopped.
        /// </summary>
        private List<MediaItemViewModel> RotateMediaItems(List<MediaItemViewModel> items, int index)
        {
            List<MediaItemViewModel> list = items.GetRange(index, items.Count - index);
            list.AddRange(items.GetRange(0, index));

            return list;
        }

        /// <summary>
        /// Every state change goes through here, and the 10-second buffering watchdog is tied to
        /// it.
        /// </summary>
        private void SetPlaybackState(MediaPlayerState mediaPlayerState)
        {
            MediaPlayerState = mediaPlayerState;

            if (mediaPlayerState == MediaPlayerState.Buffering)
            {
                // If the state is still Buffering after 10 seconds, playback is stopped.
                // NotOnCanceled keeps the continuation from running once a non-buffering state has
                // cancelled the token. Two Buffering calls in a row share one token and start two
                // timers.
                Task.Delay(TimeSpan.FromSeconds(10), stateChangedCancellationToken.Token)
                    .ContinueWith(p =>
                    {
                        // The state is read again when the timer fires, because a state change
                        // could land just before cancellation takes effect.
                        if (MediaPlayerState == MediaPlayerState.Buffering)
                        {
                            StopAsync().ConfigureAwait(false);
                        }
                    }, TaskContinuationOptions.NotOnCanceled);
            }
            else
            {
                stateChangedCancellationToken.Cancel();
                stateChangedCancellationToken = new CancellationTokenSource();
            }

            if (StateChanged != null)
            {
                StateChanged(mediaPlayerState).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace URL. Otherwise it returns a 200x200
        /// optimized URL, computed synchronously.
        /// </summary>
        private async Task<string> GetOptimizedImageFromCacheAsync(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            string optimizedUrl = OptimizedCachedImage.GetOptimizedImageUrl(200, 200, url);
            await Task.CompletedTask;
            return optimizedUrl;
        }

        private void AdvertiseRadiovisionState(bool isRadioVision)
        {
            // RadioId is Guid.Empty when the current item has no parseable Guid id, so listeners
            // can tell it apart from a real radio.
            MessagingCenter.Send<object, RadiovisionStateResponseMessage>("RadiovisionStateResponse", "RadiovisionStateResponse", new RadiovisionStateResponseMessage
            {
                RadioId = MediaId ?? Guid.Empty,
                IsRadiovisionPlaying = isRadioVision
            });
        }
    }
}
