/*
 * Loads one playlist by id, exposes its details and its tracks for binding, and turns the tracks
 * into a playback queue for the audio service. The constructor resolves services, subscribes to
 * audio state changes, wires three async commands and starts InitializeAsync without awaiting it,
 * so every property stays null until the request returns. Both play commands go through
 * OpenPlayerOrGetMediaItems, which either asks for the player to be shown or builds a media list
 * from OrderedAudioItems. OnStateChanged flags the playing track by comparing each ItemId with the
 * audio service's MediaId, and IsPlaying sums up those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Interfaces.Models;
using Common.Models.Playlist;
using Common.Models.Requests;
using Common.Utils;
using Common.ViewModels.General;
using MediaManager;
using MediaManager.Player;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Services;
using WeldeLor.ViewModels.General;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Playlist
{
    /// <summary>
    /// This viewmodel implements the logic for the PlaylistContentPage
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistContentPageViewModel : PlaylistViewModelBase, IPlaylistModel
    {
        #region Instance Variables

        private readonly IShareService shareService;
        private readonly IPlaylistRESTService playlistRESTService;
        private FavoriteHandlingViewModel favorite;

        private Guid itemId;
        private List<PlaylistItemAudioViewModel> audioItems;
        private string slug;
        private string media;
        private string name;
        private string editor;
        private DateTimeOffset? date;
        private string description;
        private bool isPlaying;

        #endregion

        #region Properties

        /// <summary>
        /// Created on first read from ItemIdToLoad, not from the loaded ItemId, so it exists before
        /// loading ends; Dispose reads this property and so builds one if none existed yet.
        /// </summary>
        public FavoriteHandlingViewModel Favorite =>
            favorite ?? (favorite = new FavoriteHandlingViewModel(Common.Enumerators.User.EContentType.Playlists, ItemIdToLoad));


        /// <summary>
        /// The id given to the constructor and sent in the REST request; ItemId is set later from
        /// the returned playlist.
        /// </summary>
        public Guid? ItemIdToLoad { get; }

        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        public List<PlaylistItemAudioViewModel> AudioItems
        {
            get => audioItems;
            set
            {
                // OrderedAudioItems and Length are computed from this list and have no setters, so
                // their change notifications are raised here.
                this.RaiseAndSetIfChanged(ref audioItems, value);
                this.RaisePropertyChanged(nameof(OrderedAudioItems));
                this.RaisePropertyChanged(nameof(Length));
            }
        }

        /// <summary>
        /// A new sorted list is built on every read, but its elements are the same objects as in
        /// AudioItems; queue indexes used by PlayOrOpenPlayerCommand refer to this Index order.
        /// </summary>
        public List<PlaylistItemAudioViewModel> OrderedAudioItems => AudioItems?.OrderBy(audioItem => audioItem.Index).ToList();

        public string Slug
        {
            get => slug;
            set
            {
                this.RaiseAndSetIfChanged(ref slug, value);
                // Each assignment reports the screen as Playlists/Content/<slug>, so it fires once
                // the playlist has loaded.
                TrackingService.SetCurrentScreen<PlaylistContentPageViewModel>($"{ENavigationPage.Playlists}/{EPlaylistSubPage.Content}/{value}");
            }
        }

        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }

        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        public string Editor
        {
            get => editor;
            set => this.RaiseAndSetIfChanged(ref editor, value);
        }

        public DateTimeOffset? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        public bool IsPlaying
        {
            get => isPlaying;
            set => this.RaiseAndSetIfChanged(ref isPlaying, value);
        }

        /// <summary>
        /// Sum of all track lengths: tracks of 90 s and 150 s give 4 minutes, and a null list gives
        /// zero.
        /// </summary>
        public TimeSpan Length => TimeSpan.FromSeconds(AudioItems?.Sum(audioItem => audioItem.Length.TotalSeconds) ?? 0);

        #endregion

        #region Commands

        public IAsyncCommand PlayShuffleOrOpenPlayerCommand { get; set; }

        public IAsyncCommand<int> PlayOrOpenPlayerCommand { get; set; }

        public IAsyncCommand ShareCommand { get; set; }

        #endregion

        #region Constructors

        public PlaylistContentPageViewModel(Guid itemId)
        {
            ItemIdToLoad = itemId;

            shareService = ViewModelLocator.ResolveService<IShareService>();
            playlistRESTService =
                ViewModelLocator.ResolveService<IPlaylistRESTService>();

            // This subscription keeps the view model reachable from the audio service, so it is
            // removed in Dispose, and in the finalizer.
            audioService.StateChanged += OnStateChanged;

            PlayOrOpenPlayerCommand = new AsyncCommand<int>(PlayOrOpenPlayerAsync, allowsMultipleExecutions: false);

            PlayShuffleOrOpenPlayerCommand = new AsyncCommand(PlayShuffleOrOpenPlayerAsync, allowsMultipleExecutions: false);

            ShareCommand = new AsyncCommand(Share, allowsMultipleExecutions: false);


            // Not awaited; InitializeAsync catches and reports its own exceptions.
            InitializeAsync().ConfigureAwait(continueOnCapturedContext: false);
        }

        ~PlaylistContentPageViewModel()
        {
            if (audioService != null)
                audioService.StateChanged -= OnStateChanged;

            Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the playlist data.
        /// </summary>
        /// <returns></returns>
        public async Task InitializeAsync()
        {
            try
            {
                // The list holds one load task; any task added to it runs concurrently and shares
                // the catch below.
                var tasks = new List<Task>()
                {
                    // Load playlist data
                    Task.Run(async () =>
                    {
                        // Without an id nothing is requested and all properties stay null.
                        if(ItemIdToLoad.HasValue)
                        {
                            var playlist = await playlistRESTService.GetPlaylistItemAsync(new PlaylistItemRequest()
                            {
                                Id = ItemIdToLoad.Value
                            },
                            cancellationTokenSource);

                                Name = playlist.Name;
                                Description = playlist.Description;
                                Media = playlist.Media;
                                Editor = playlist.Editor;
                                Date = playlist.Date;

                                // Each returned item becomes a PlaylistItemAudioViewModel, the
                                // type that carries the IsPlaying and download flags; a null list
                                // leaves AudioItems null.
                                AudioItems = playlist.AudioItems?.Select(i => i.CopyPropertiesIntoNewItem<PlaylistItemAudioViewModel>())
                                    .ToList();

                                Slug = playlist.Slug;
                                ItemId = playlist.ItemId;
                        }
                    })
                };

                await Task.WhenAll(tasks);
            }
            catch (Exception ex)
            {
                //Tracking
                var eventProperties = new Dictionary<string, string>() { { "Message", "There was a problem when trying to initialize data." }, { nameof(PlaylistContentPageViewModel), nameof(InitializeAsync) } };
                // Errors are only reported to App Center; properties set before the failure keep
                // their values.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, eventProperties);
            }
        }


        private async Task PlayShuffleOrOpenPlayerAsync()
        {
            // Passing -1 can never match the already-playing check, so shuffle always builds a new
            // queue unless the player is buffering or there are no tracks.
            var mediaItems = OpenPlayerOrGetMediaItems(-1);

            if (mediaItems != null)
            {

                //Clear the queue
                await audioService.StopAsync();

                //Pass the media to play
                await audioService.PlayAsync(mediaItems, shouldShuffle: true);
            }
        }

        /// <summary>
        /// queueIndex is a position in OrderedAudioItems and is also the start position given to
        /// PlayAsync.
        /// </summary>
        private async Task PlayOrOpenPlayerAsync(int queueIndex)
        {
            var mediaItems = OpenPlayerOrGetMediaItems(queueIndex);

            if (mediaItems != null)
            {
                //Pass the media to play
                await audioService.PlayAsync(mediaItems, queueIndex);
            }
        }

        /// <summary>
        /// Returns null in two cases: the track at queueIndex is the one loaded in the audio
        /// service while the media manager is playing, when a "PlayerStateRequest" message with
        /// true is sent instead; or the player is buffering or there are no tracks. Otherwise every
        /// track is mapped in order. Example: with three tracks and track 1 playing, tapping index
        /// 1 sends the message, while tapping index 2 returns all three items, played from index 2.
        /// </summary>
        private List<MediaItemViewModel> OpenPlayerOrGetMediaItems(int queueIndex)
        {
            // The bounds checks run before indexing, so an index outside the list skips to
            // building the queue.
            if (OrderedAudioItems != null
                    && queueIndex > -1
                        && OrderedAudioItems.Count > queueIndex
                            && audioService.MediaId == OrderedAudioItems[queueIndex].ItemId
                                && CrossMediaManager.Current.IsPlaying())
            {
                MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", true);
                return null;
            }
            else
            {
                // No queue is built while the player reports Buffering.
                if (audioService.MediaPlayerState != MediaPlayerState.Buffering
                        && OrderedAudioItems != null
                            && OrderedAudioItems.Any())
                {
                    // A missing artist falls back to "Playlist" and missing cover art to an empty
                    // string; each item is a non-live, normal audio stream.
                    return OrderedAudioItems.Select(audioItem => new MediaItemViewModel()
                    {
                        Id = audioItem.ItemId,
                        Artist = audioItem.Artist ?? "Playlist",
                        Title = audioItem.Name,
                        CoverArtUrl = audioItem.Media ?? string.Empty,
                        MediaUrl = audioItem.Audio,
                        Type = Common.Enumerators.Settings.EStreamType.Normal,
                        Format = Common.Enumerators.Settings.EStreamFormat.Audio,
                        IsLive = false,
                    }).ToList();
                }
            }

            return null;
        }

        /// <summary>
        /// Shares by slug, with the name, or "Playlist" before a name has loaded, as the title.
        /// </summary>
        private Task Share() => shareService.ShareContentAsync(ENavigationPage.Playlists, EPodcastSubPage.Content, Slug, $"{Name ?? "Playlist"}");

        #endregion

        #region Overrides

        public override void Dispose()
        {
            // Reading Favorite here creates a handler if none existed, then disposes it.
            Favorite.Dispose();

            audioService.StateChanged -= OnStateChanged;

            base.Dispose();
        }

        #endregion

        #region Events

        /// <summary>
        /// Paused or Stopped clears every track's flag; any other state flags only the track whose
        /// ItemId equals MediaId. Example: state Playing with MediaId equal to track B sets B true,
        /// the others false, and IsPlaying true.
        /// </summary>
        private Task OnStateChanged(MediaPlayerState mediaPlayerState)
        {
            // Although OrderedAudioItems is a fresh list, its items are the ones bound in the
            // view, so the flags reach the UI.
            OrderedAudioItems?.ForEach(audioItem =>
            {
                if (mediaPlayerState == MediaPlayerState.Paused || mediaPlayerState == MediaPlayerState.Stopped)
                {
                    audioItem.IsPlaying = false;
                }
                else
                {
                    audioItem.IsPlaying = audioService.MediaId == audioItem.ItemId;
                }
            });

            IsPlaying = OrderedAudioItems?.Any(p => p.IsPlaying) ?? false;

            return Task.CompletedTask;
        }

        #endregion
    }
}
