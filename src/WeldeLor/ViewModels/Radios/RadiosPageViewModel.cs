/*
 * View model for the radios page: it loads stream options and radios first, then playlists,
 * podcasts, featured stories and the promotion banner in parallel, and exposes them to bindings.
 * Assigning SelectedRadio narrows now-playing updates to that radio, auto-starts playback once per
 * process, and initializes its favorite and radiovision state. Audio service events keep
 * RadioIdUnderPlaying in step with the player, and now-playing events fill each radio's five
 * schedule slots. Play and radiovision toggles pick a stream from RadioListeningOptionItems by
 * radio id, format and the stored stream quality. Banner clicks either register the user through a
 * templated link or open an external link, and radiovision availability requests arriving through
 * MessagingCenter are answered from the same stream options.
 */
using Common.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Windows.Input;
using System.Collections.ObjectModel;
using WeldeLor.Interfaces.Services.REST;
using MediaManager.Player;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.ViewModels.Radios;
using Common.Models.General;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Views.General;
using WeldeLor.Views.OnBoarding;
using WeldeLor.ViewModels.Radios;
using WeldeLor.ViewModels.Playlist;
using Common.ViewModels.Radios;
using WeldeLor.ViewModels.OnBoarding;
using WeldeLor.ViewModels.Podcast;
using Common.ViewModels.Playlist;
using WeldeLor.ViewModels.General;
using Common.ViewModels.Podcast;
using Common.ViewModels.General;
using Common.Models.Promotion;
using Common.Models.Requests;
using Common.ViewModels;
using Common.Helpers;
using WeldeLor.Enumerators.General;
using Common.Enumerators.Settings;
using WeldeLor.Models.Messages;
using WeldeLor.Helpers;
using WeldeLor.Services;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.ObjectModel;
using ReactiveUI;

namespace WeldeLor.ViewModels.Radios
{
    /// <summary>
    /// Page view model whose properties raise change notifications through ReactiveUI; the
    /// attribute asks the linker to keep every member, so binding-only members are not stripped.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RadiosPageViewModel : ReactiveViewModelBase, IRadiosPageViewModel
    {        
        /// <summary>
        /// Every service below is resolved once through ViewModelLocator in the constructor and is
        /// never reassigned.
        /// </summary>
        private readonly IRadioRESTService radioRESTService;
        private readonly IPromotionRESTService promotionRESTService;
        private readonly IPlaylistRESTService playlistRESTService;
        private readonly IPodcastRESTService podcastRESTService;
        private readonly INewsRESTService newsRESTService;
        private readonly ISettingsService settingsService;
        private readonly IAudioService audioService;
        private readonly INowPlayingService nowPlayingService;
        private readonly IPromotionService promotionService;
        private readonly IAuthorizationService authorizationService;
        /// <summary>
        /// Stays null until the second step of the first InitializeAsync phase completes;
        /// OnNowPlayingChangedAsync waits for it to become non-null.
        /// </summary>
        private ObservableCollection<RadioViewModel> radioItems;
        /// <summary>
        /// Stream options for all radios, one per radio, format and quality combination; both
        /// toggles and the radiovision availability handler search this list.
        /// </summary>
        private List<ListeningOptionViewModel> radioListeningOptionItems;
        private RadioViewModel selectedRadio;
        private ObservableCollection<PlaylistItemViewModel> latestPlaylists;
        private ObservableCollection<PostListItemViewModel> featuredStories;

        private ObservableCollection<PodcastItemViewModel> latestPodcasts;
        private string latestMarketingContentMedia;
        private Guid? latestMarketingContentId;
        /// <summary>
        /// Guid.Empty whenever the player holds nothing from RadioItems in a playing, paused or
        /// buffering state.
        /// </summary>
        private Guid radioIdUnderPlaying;
        private Guid? latestBannerId;
        private string latestBannerMedia;
        private string latestBannerLink;
        private string latestBannerLinkWeb;
        private bool? latestBannerSpecialLink;
        /// <summary>
        /// Set after a successful special-link registration so a second click only shows a notice;
        /// UpdateBanner resets it for every new promotion.
        /// </summary>
        private bool latestBannerIsRegistered = false;
        /// <summary>
        /// Created lazily on first read of ToggleRadiovisionCommand.
        /// </summary>
        private AsyncCommand<RadioViewModel> toggleRadiovisionCommand;

        /// <summary>
        /// Returns one of the available radios are being displayed, or not?
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// RaiseAndSetIfChanged writes the field and raises the change notification only when the
        /// new value differs from the stored one.
        /// </summary>
        public ObservableCollection<RadioViewModel> RadioItems
        {
            get => radioItems;
            set => this.RaiseAndSetIfChanged(ref radioItems, value);
        }

        public List<ListeningOptionViewModel> RadioListeningOptionItems
        {
            get => radioListeningOptionItems;
            set => this.RaiseAndSetIfChanged(ref radioListeningOptionItems, value);
        }

        public ObservableCollection<PlaylistItemViewModel> LatestPlaylists 
        {
            get => latestPlaylists;
            set => this.RaiseAndSetIfChanged(ref latestPlaylists, value);
        }

        public ObservableCollection<PostListItemViewModel> FeaturedStories
        {
            get => featuredStories;
            set => this.RaiseAndSetIfChanged(ref featuredStories, value);
        }

        public ObservableCollection<PodcastItemViewModel> LatestPodcasts
        {
            get => latestPodcasts;
            set => this.RaiseAndSetIfChanged(ref latestPodcasts, value);
        }

        /// <summary>
        /// Both toggle methods compare against this value to decide between starting, resuming,
        /// pausing or switching streams.
        /// </summary>
        public Guid RadioIdUnderPlaying
        {
            get => radioIdUnderPlaying;
            set => this.RaiseAndSetIfChanged(ref radioIdUnderPlaying, value);
        }

        public string LatestMarketingContentMedia
        {
            // The getter returns a 768 by 768 optimized URL built from the stored raw value, so
            // reading gives back a transformed value, not the one assigned.
            get => WeldeLor.Controls.OptimizedCachedImage.GetOptimizedImageUrl(768.0d, 768.0d, latestMarketingContentMedia);
            set => this.RaiseAndSetIfChanged(ref latestMarketingContentMedia, value);
        }

        /// <summary>
        /// Filled only from promotions with registration enabled; the banner fields below take the
        /// rest.
        /// </summary>
        public Guid? LatestMarketingContentId
        {
            get => latestMarketingContentId;
            set => this.RaiseAndSetIfChanged(ref latestMarketingContentId, value);
        }

        public Guid? LatestBannerId
        {
            get => latestBannerId;
            set => this.RaiseAndSetIfChanged(ref latestBannerId, value);
        }

        public string LatestBannerMedia
        {
            get => WeldeLor.Controls.OptimizedCachedImage.GetOptimizedImageUrl(768.0d, 768.0d, latestBannerMedia);
            set => this.RaiseAndSetIfChanged(ref latestBannerMedia, value);
        }

        public string LatestBannerLink
        {
            get => latestBannerLink;
            set => this.RaiseAndSetIfChanged(ref latestBannerLink, value);
        }

        public string LatestBannerLinkWeb
        {
            get => latestBannerLinkWeb; set => this.RaiseAndSetIfChanged(ref latestBannerLinkWeb, value);
        }

        /// <summary>
        /// When true, a banner click goes through the registration flow instead of opening a link.
        /// </summary>
        public bool? LatestBannerSpecialLink
        {
            get => latestBannerSpecialLink; set => this.RaiseAndSetIfChanged(ref latestBannerSpecialLink, value);
        }

        public RadioViewModel SelectedRadio 
        {
            get => selectedRadio; 
            set
            {
                // Everything after this line runs on every assignment, even when the value did not
                // change.
                this.RaiseAndSetIfChanged(ref selectedRadio, value);
                // Replaces the now-playing subscription with this single radio; a null value
                // unsubscribes instead.
                SubscribeToVisibleRadiosNowPlayingUpdates(value);
                // Started without being awaited, so the setter returns before any playback begins.
                StartPlayingDefaultChannelAutomaticallyAsync(value).ConfigureAwait(false);
                selectedRadio?.Favorite.InitializeFavoriteStateAsync().ConfigureAwait(false);
                selectedRadio?.Radiovision.Initialize();
                // The screen name joins the enum name and the radio name, e.g. a radio named Rock
                // gives Channels/Rock.
                TrackingService.SetCurrentScreen<RadiosPageViewModel>($"{ENavigationPage.Channels}/{selectedRadio?.Name}");
            }
        }

        public ICommand ItemSelectedCommand { get; set; }

        public IAsyncCommand<RadioViewModel> TogglePlayCommand { get; set; }

        public IAsyncCommand<RadioViewModel> ToggleRadiovisionCommand => toggleRadiovisionCommand ?? (toggleRadiovisionCommand = new AsyncCommand<RadioViewModel>(ToggleRadiovisionAsync));

        public ICommand LatestMarketingMediaClickCommand { get; set; }

        public IAsyncCommand<ReactiveViewModelBase> LatestBannerMediaClickCommand { get; set; }

        /// <summary>
        /// Wires services, commands and event handlers, registers the radiovision message handler,
        /// then starts loading data without waiting for it.
        /// </summary>
        public RadiosPageViewModel()
        {
            radioRESTService = ViewModelLocator.ResolveService<IRadioRESTService>();
            promotionRESTService = ViewModelLocator.ResolveService<IPromotionRESTService>();
            playlistRESTService = ViewModelLocator.ResolveService<IPlaylistRESTService>();
            podcastRESTService = ViewModelLocator.ResolveService<IPodcastRESTService>();
            newsRESTService = ViewModelLocator.ResolveService<INewsRESTService>();
            settingsService = ViewModelLocator.ResolveService<ISettingsService>();
            audioService = ViewModelLocator.ResolveService<IAudioService>();
            nowPlayingService = ViewModelLocator.ResolveService<INowPlayingService>();
            promotionService = ViewModelLocator.ResolveService<IPromotionService>();
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
            ItemSelectedCommand = new Command<ReactiveViewModelBase>(OnItemSelected);
            TogglePlayCommand = new AsyncCommand<RadioViewModel>(TogglePlayAsync);
            LatestMarketingMediaClickCommand = new Command<ReactiveViewModelBase>(OnLatestMarketingMediaClicked);
            LatestBannerMediaClickCommand = new AsyncCommand<ReactiveViewModelBase>(OnLatestBannerMediaClickedAsync);
            // These handlers keep the playing radio id, the now-playing slots and the banner
            // fields current when the services raise events.
            audioService.StateChanged += OnAudioStateChangedAsync;
            nowPlayingService.OnNowPlayingChangedAsync += OnNowPlayingChangedAsync;
            promotionService.OnBannerChanged += UpdateBanner;
                        
            //Subscriptions
            MessagingCenter.Subscribe<object, RadiovisionStateRequestMessage>(this, "RadiovisionStateRequest", (_, message) =>
            {
                // Available only when a stream quality setting is stored and a video option exists
                // for the requested radio at that quality; with no stored setting the answer is
                // false.
                bool isRadiovisionAccessible = settingsService.TryGetSettings<EStreamQuality>(SettingsKey.SelectedStreamQualityKey, out var selectedStreamQuality) &&
                    RadioListeningOptionItems.Any(lo => lo.RadioId == message.RadioId && lo.StreamFormat == EStreamFormat.Video && lo.Quality == selectedStreamQuality);

                // A response is sent for every request, carrying IsAvailable false when no
                // matching video stream exists.
                MessagingCenter.Send<object, RadiovisionAvailabilityStateResponseMessage>("RadiovisionAvailabilityStateResponse", "RadiovisionAvailabilityStateResponse", 
                    new RadiovisionAvailabilityStateResponseMessage { RadioId = message.RadioId, IsAvailable = isRadiovisionAccessible });
            });            
            //Initializers
            _ = InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on the finalizer thread when the object is collected; it removes the messaging
        /// subscription and the audio and now-playing handlers, then calls Dispose.
        /// </summary>
        ~RadiosPageViewModel()
        {
            //Unsubscribe
            MessagingCenter.Unsubscribe<object, RadiovisionStateRequestMessage>(this, "RadiovisionStateRequest");
            audioService.StateChanged -= OnAudioStateChangedAsync;
            nowPlayingService.OnNowPlayingChangedAsync -= OnNowPlayingChangedAsync;
            Dispose();
        }

        /// <summary>
        /// Loads in two phases: stream options then radios, and only afterwards the four content
        /// lists; any exception ends the method, is reported to App Center, and leaves IsLoaded
        /// false.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                // ContinueWith runs whether or not the listening options call succeeded, and
                // Unwrap makes the awaited task finish only when the inner async lambda does, so
                // radios are loaded before phase two starts.
                await Task.WhenAll(new List<Task>
                {
                        Task.Run(async () =>
                        {
                            return RadioListeningOptionItems = await radioRESTService.GetRadioListeningOptions(cancellationTokenSource);
                        }).ContinueWith(async (result) =>
                        {
                            // Listening options are already assigned here, so the auto-play
                            // triggered by selecting the first radio can find a stream.
                            RadioItems = await radioRESTService.GetRadioItemsAsync(cancellationTokenSource);
                            // The carousel's two-way binding pushes its first channel back only when
                            // it is live; otherwise the first channel is chosen here, after it.
                            Device.BeginInvokeOnMainThread(() => SelectedRadio ??= RadioItems?.FirstOrDefault());
                        }).Unwrap(),
                });
                // The four requests run concurrently on pool threads, each passing
                // LazyLoadingRequest(0, 15); WhenAll rethrows the first failure into the catch
                // below.
                await Task.WhenAll(new List<Task>
                {
                        Task.Run(async () =>
                        {
                            return LatestPlaylists = await playlistRESTService.GetPlaylistLatestItemsAsync(new LazyLoadingRequest(0, 15), cancellationTokenSource);
                        }),
                        Task.Run(async () =>
                        {
                            return LatestPodcasts = await podcastRESTService.GetPodcastLatestItemsAsync(new LazyLoadingRequest(0, 15), cancellationTokenSource);
                        }),
                        Task.Run(async () =>
                        {
                            return FeaturedStories = await newsRESTService.GetNewsFeaturedMusicItemsAsync(new LazyLoadingRequest(0, 15), cancellationTokenSource);
                        }),
                        Task.Run(async () =>
                        {
                            var promotion = await promotionRESTService.GetPromotion(cancellationTokenSource);
                            // A null promotion takes the non-registration branch of UpdateBanner
                            // and clears every banner field to null.
                            UpdateBanner(promotion);
                        }),
                });
                // Reached only when both phases finished without throwing.
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                // The extra properties name the class and method so the report can be traced back
                // to this initialization.
                var properties = new Dictionary<string, string> {{ "Message", "There was a problem when trying to initialize data." }, { nameof(RadiosPageViewModel), nameof(InitializeAsync) }};
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Opens the detail page matching the item's runtime type, passing its ItemId; items of any
        /// other type are ignored.
        /// </summary>
        private void OnItemSelected(ReactiveViewModelBase item)
        {
            switch (item)
            {
                case PlaylistItemViewModel playlistItem:
                    NavigationHelper.PushPage(new PlaylistContentPageViewModel(playlistItem.ItemId));
                    break;
                case PodcastItemViewModel podcastItem:
                    NavigationHelper.PushPage(new PodcastContentPageViewModel(podcastItem.ItemId));
                    break;
                case PostListItemViewModel postItem:
                    NavigationHelper.PushPage(new PostContentViewModel(postItem.ItemId));
                    break;
            }
        }

        /// <summary>
        /// With the same radio already playing, a tap pauses it; when paused, a tap resumes; a
        /// different radio, or the same one in any other state such as buffering, starts its audio
        /// stream from scratch.
        /// </summary>
        private async Task TogglePlayAsync(RadioViewModel radio)
        {
            if (radio == null)
            {
                return;
            }

            //Get user defined stream quality
            Common.Enumerators.Settings.EStreamQuality selectedStreamQuality = EStreamQuality.Normal;
            // The out parameter is always written by the call, so the quality used is whatever the
            // settings service returns.
            settingsService.TryGetSettings(SettingsKey.SelectedStreamQualityKey, out selectedStreamQuality);

            //Toggle audio mode
            if (radio.Id != RadioIdUnderPlaying || (radio.Id == RadioIdUnderPlaying && audioService.MediaPlayerState != MediaPlayerState.Paused && audioService.MediaPlayerState != MediaPlayerState.Playing))
            {
                // First audio option for this radio at the chosen quality; when none exists or the
                // list is still null, a short alert is shown instead of playing.
                var uri = RadioListeningOptionItems?.FirstOrDefault(rlo => rlo.RadioId == radio.Id && rlo.StreamFormat == EStreamFormat.Audio && rlo.Quality == selectedStreamQuality);
                if (uri != null)
                {
                    // Every radio is presented to the player with a fixed artist, its name as
                    // title, an empty cover URL when no logo is set, and IsLive true.
                    var mediaItem = new MediaItemViewModel
                    {
                        Id = radio.Id,
                        Name = radio.Name,
                        Artist = "WeldeLor",
                        Title = radio.Name,
                        CoverArtUrl = radio.LogoUrl ?? string.Empty,
                        MediaUrl = uri.Uri,
                        Type = uri.StreamType,
                        Format = uri.StreamFormat,
                        IsLive = true
                    };
                    await audioService.PlayAsync(mediaItem);
                }
                else
                {
                    DependencyService.Get<IMessageHelper>().ShowShortAlert("A csatorna pillanatnyilag nem elérhető. Próbáld meg később!");
                }
            }
            else if (radio.Id == RadioIdUnderPlaying && audioService.MediaPlayerState != MediaPlayerState.Playing)
            {
                // Resumes the current media without building a new item, since this radio is
                // already loaded and paused.
                await audioService.PlayAsync();
            }
            else if (radio != null)
            {
                await audioService.PauseAsync();
            }
        }

        /// <summary>
        /// Switches a radio between its video and audio streams: a different radio, or the same
        /// radio not in radiovision, starts video; the playing radio already in radiovision goes
        /// back to audio. Player state is not checked, so a paused radio is restarted on the other
        /// stream.
        /// </summary>
        private async Task ToggleRadiovisionAsync(RadioViewModel radio)
        {
            if (radio == null)
            {
                return;
            }

            //Get user defined stream quality
            Common.Enumerators.Settings.EStreamQuality selectedStreamQuality = EStreamQuality.Normal;
            settingsService.TryGetSettings(SettingsKey.SelectedStreamQualityKey, out selectedStreamQuality);

            //Toggle video mode
            if (radio.Id != RadioIdUnderPlaying || (radio.Id == RadioIdUnderPlaying && !audioService.IsRadiovision))
            {
                // First video option for this radio at the chosen quality; without one the alert
                // is shown and playback is left unchanged.
                var videoUri = RadioListeningOptionItems?.FirstOrDefault(rlo => rlo.RadioId == radio.Id && rlo.StreamFormat == EStreamFormat.Video && rlo.Quality == selectedStreamQuality);
                if (videoUri != null)
                {
                    var mediaItem = new MediaItemViewModel
                    {
                        Id = radio.Id,
                        Name = radio.Name,
                        Artist = "WeldeLor",
                        Title = radio.Name,
                        CoverArtUrl = radio.LogoUrl ?? string.Empty,
                        MediaUrl = videoUri.Uri,
                        Type = videoUri.StreamType,
                        Format = videoUri.StreamFormat,
                        IsLive = true
                    };
                    await audioService.PlayAsync(mediaItem);
                }
                else
                {
                    DependencyService.Get<IMessageHelper>().ShowShortAlert("A csatorna pillanatnyilag nem elérhető. Próbáld meg később!");
                }
            }
            else if (radio.Id != RadioIdUnderPlaying || (radio.Id == RadioIdUnderPlaying && audioService.IsRadiovision))
            {
                // Returning from radiovision rebuilds the media item from the audio option at the
                // same quality.
                var uri = RadioListeningOptionItems?.FirstOrDefault(rlo => rlo.RadioId == radio.Id && rlo.StreamFormat == EStreamFormat.Audio && rlo.Quality == selectedStreamQuality);
                if (uri != null)
                {
                    var mediaItem = new MediaItemViewModel
                    {
                        Id = radio.Id,
                        Name = radio.Name,
                        Artist = "WeldeLor",
                        Title = radio.Name,
                        CoverArtUrl = radio.LogoUrl ?? string.Empty,
                        MediaUrl = uri.Uri,
                        Type = uri.StreamType,
                        Format = uri.StreamFormat,
                        IsLive = true
                    };
                    await audioService.PlayAsync(mediaItem);
                }
                else
                {
                    DependencyService.Get<IMessageHelper>().ShowShortAlert("A csatorna pillanatnyilag nem elérhető. Próbáld meg később!");
                }
            }
        }

        /// <summary>
        /// Navigates to the marketing page when a navigation action is registered; the clicked item
        /// is not used.
        /// </summary>
        private void OnLatestMarketingMediaClicked(ReactiveViewModelBase item) => NavigationHelper.NavigationToPageAction?.Invoke(ENavigationPage.Marketing);

        /// <summary>
        /// Special-link banners register the signed-in user by calling the templated link, or push
        /// the promotion onboarding page when no user data exists; other banners open their link
        /// externally. Every exception, including the one rethrown after a failed request, ends in
        /// the outer catch and is reported to App Center.
        /// </summary>
        private async Task OnLatestBannerMediaClickedAsync(ReactiveViewModelBase item)
        {
            try
            {
                if (LatestBannerSpecialLink == true)
                {
                    var userData = await authorizationService.GetUserBasicDataAsync();

                    // A user who already registered for this banner only sees a notice; the flag
                    // is reset whenever a new promotion arrives.
                    if (latestBannerIsRegistered && userData != null)
                    {
                        await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MarketingPromotionErrorAlreadyRegistered);
                    }
                    else
                    {
                        if (LatestBannerSpecialLink == true && userData != null)
                        {
                            // Placeholders are replaced literally, e.g. a link of
                            // register/{BannerId}/{UserId} becomes register/G/U for banner id G
                            // and user id U; a null link leaves url null and nothing is requested.
                            string url = latestBannerLink?.Replace("{BannerId}", LatestBannerId?.ToString())?.Replace("{UserId}", userData.Value.Item1);
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                try
                                {
                                    var response = await new HttpClient().GetAsync(url);
                                    // Only a success status marks the banner registered, so any
                                    // other status lets the user try again with a later click.
                                    if (response.IsSuccessStatusCode)
                                    {
                                        latestBannerIsRegistered = true;
                                        await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MarketingPromotionInfoBannerRegistered);
                                    }
                                    else
                                    {
                                        await SnackBarHelper.DisplayErrorSnackBarAsync(Language.Current.MarketingPromotionErrorUnknown);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    await SnackBarHelper.DisplayErrorSnackBarAsync(Language.Current.MarketingPromotionErrorUnknown);
                                    // The wrapped exception skips the remaining steps and is
                                    // caught by the outer handler, which reports it; the user sees
                                    // only the snackbar.
                                    throw new Exception("There was an error while fetching special link.", ex);
                                }
                            }
                        }
                        else
                        {
                            if (userData == null)
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new OnBoardingPromotionPage());
                            }

                        }
                    }
                }
                else if (Device.RuntimePlatform == Device.Android && !string.IsNullOrEmpty(LatestBannerLinkWeb))
                {
                    if (!await Launcher.TryOpenAsync($"fb://facewebmodal/f?href={LatestBannerLinkWeb}"))
                        await Launcher.OpenAsync(new Uri(LatestBannerLinkWeb));
                }
                else if ((!string.IsNullOrWhiteSpace(LatestBannerLink) && !await Launcher.TryOpenAsync(new Uri(LatestBannerLink))) || string.IsNullOrWhiteSpace(LatestBannerLink))
                {
                    await Launcher.OpenAsync(new Uri(LatestBannerLinkWeb));
                }                
            }
            catch (Exception ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties.Add(nameof(RadiosPageViewModel), nameof(LatestBannerMedia));
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Plays the first non-null selected radio once per process, since the flag lives in
        /// ConstantsSystem and is shared by all instances; it is set only after TogglePlayAsync
        /// returns, so an exception leaves it false.
        /// </summary>
        private async Task StartPlayingDefaultChannelAutomaticallyAsync(RadioViewModel? radio)
        {
            if (!ConstantsSystem.isChannelStartedAutomatically && radio != null)
            {
                await TogglePlayAsync(radio);
                ConstantsSystem.isChannelStartedAutomatically = true;
            }
        }

        /// <summary>
        /// Keeps now-playing updates limited to the one radio in view; passing null drops the
        /// subscription entirely.
        /// </summary>
        protected virtual void SubscribeToVisibleRadiosNowPlayingUpdates(RadioViewModel? radio)
        {
            if (radio != null)
            {
                nowPlayingService?.SubscribeRadioUpdates(new List<Guid> { radio.Id });
            }            
            else
            {
                nowPlayingService?.UnsubscribeRadioUpdates();
            }
        }

        /// <summary>
        /// Called with the initial promotion and on every OnBannerChanged event. Promotions with
        /// registration enabled fill only the marketing content fields; all others, including null,
        /// overwrite only the banner fields, so the other group keeps its earlier values.
        /// </summary>
        private void UpdateBanner(PromotionModel? promotion)
        {
            latestBannerIsRegistered = false;

            if (promotion?.IsRegistrationEnabled == true)
            {
                LatestMarketingContentId = promotion?.Id;
                LatestMarketingContentMedia = promotion?.MediaMobile;
            }
            else
            {
                LatestBannerId = promotion?.Id;
                LatestBannerMedia = promotion?.MediaMobile;
                LatestBannerLink = promotion?.LinkMobile;
                LatestBannerLinkWeb = promotion?.LinkWeb;
                LatestBannerSpecialLink = promotion?.SpecialLink;
            }
        }

        /// <summary>
        /// Records the playing radio only when the state is playing, paused or buffering and the
        /// player's media id belongs to RadioItems; e.g. a podcast playing, or a stopped player,
        /// sets Guid.Empty.
        /// </summary>
        private async Task OnAudioStateChangedAsync(MediaPlayerState mediaPlayerState)
        {
            await Task.Run(() =>
            {
                if ((mediaPlayerState == MediaPlayerState.Playing || mediaPlayerState == MediaPlayerState.Paused ||
                    mediaPlayerState == MediaPlayerState.Buffering) && RadioItems.Any(r => r.Id == audioService.MediaId))
                {
                    RadioIdUnderPlaying = audioService.MediaId ?? Guid.Empty;
                }
                else
                {
                    RadioIdUnderPlaying = Guid.Empty;
                }
            });
        }

        /// <summary>
        /// Copies each now-playing entry into the matching slot of the radio it names. Entries for
        /// radios not in RadioItems, or with an unknown position, are skipped.
        /// </summary>
        private async Task OnNowPlayingChangedAsync(IList<NowPlayingViewModel> nowPlaying)
        {
            await Task.Run(() =>
            {
                // Waits up to the connection timeout for the radio list to be loaded; if it is
                // still null afterwards, the null-conditional lookup below skips every entry.
                SpinWait.SpinUntil(() => RadioItems != null, ConstantsSystem.connectionTimeout);

                nowPlaying.ForEach(np =>
                {
                    var radio = RadioItems?.FirstOrDefault(r => r.Id == np.RadioId);
                    if (radio != null)
                    {
                        switch (np.Position)
                        {
                            case (int)ERadioUpdatePosition.Earlier:
                                {
                                    RadioNowPlayingHelper.CopyNowPlayingData(np, radio.EarlierNowPlaying);
                                    break;
                                }
                            case (int)ERadioUpdatePosition.Previous:
                                {
                                    RadioNowPlayingHelper.CopyNowPlayingData(np, radio.PreviousNowPlaying);
                                    break;
                                }
                            case (int)ERadioUpdatePosition.Current:
                                {
                                    RadioNowPlayingHelper.CopyNowPlayingData(np, radio.CurrentNowPlaying);
                                    break;
                                }
                            case (int)ERadioUpdatePosition.Next:
                                {
                                    RadioNowPlayingHelper.CopyNowPlayingData(np, radio.NextNowPlaying);
                                    break;
                                }
                            case (int)ERadioUpdatePosition.Later:
                                {
                                    RadioNowPlayingHelper.CopyNowPlayingData(np, radio.LaterNowPlaying);
                                    break;
                                }
                            default:
                                {
                                    // This return leaves only the lambda for the current entry, so
                                    // the remaining entries are still processed.
                                    return;
                                }
                        }
                    }
                });
            });
        }
    }
}
