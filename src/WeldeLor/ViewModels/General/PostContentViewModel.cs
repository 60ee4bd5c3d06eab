/*
 * Backs the screen for a single news post. The constructor resolves the REST, share and audio
 * services and starts InitializeAsync without awaiting it, so the bound properties fill in later
 * through ReactiveUI change notifications. Loading runs two background requests in parallel: one
 * fetches the post's fields and the other fetches related stories. Assigning VideoUrl triggers
 * ProcessVideoUrl, which chooses between the YouTube and the self-hosted video output. For
 * promotion posts, IWannaPlayCommand prepares and opens a registration popup that points back to
 * this post. RegisterClickAsync then validates the popup's fields, sends the registration with
 * this post's ItemId, shows an alert for each outcome and logs failures to App Center.
 */
using System;
using System.Threading.Tasks;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels.Marketing;
using WeldeLor.Views.Marketing;
using WeldeLor.Helpers;
using WeldeLor.Views;
using WeldeLor.Services;
using WeldeLor.Enumerators.General;
using Common.Models.General;
using Common.Constants;
using Common.Enumerators.Promotions;
using Common.ViewModels.Marketing;
using Common.Models.Requests;
using Common.Interfaces.Models;
using Common.Enumerators.User;
using Common.ViewModels.General;
using System.Collections.Generic;
using ReactiveUI;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.General
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class PostContentViewModel : PostViewModelBase, IPostContentModel
    {
        INewsRESTService newsRESTService;
        IShareService shareService;
        IAudioService audioService;
        IPromotionRESTService promotionRegistrationRESTService;

        /// <summary>
        /// Created on the first read of Favorite, with itemIdToLoad as the news id. Dispose also
        /// reads Favorite, so a handler that was never used is created there only to be disposed.
        /// </summary>
        FavoriteHandlingViewModel favorite;
        public FavoriteHandlingViewModel Favorite
        {
            get { return favorite ?? (favorite = new FavoriteHandlingViewModel(EContentType.News, itemIdToLoad)); }
        }

        // Contents in a News

        System.Collections.ObjectModel.ObservableCollection<PostListItemViewModel> relatedStories;
        /// <summary>
        /// Set once by InitializeAsync from the related-items request and null until that request
        /// returns.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PostListItemViewModel> RelatedStories
        {
            get => relatedStories;
            set => this.RaiseAndSetIfChanged(ref relatedStories, value);
        }

        string slug;
        public string Slug
        {
            get => slug;
            set
            {
                // The tracking call runs on every set, even when RaiseAndSetIfChanged finds the
                // value unchanged. It reports a path made of the News page, the Content sub-page
                // and the slug.
                this.RaiseAndSetIfChanged(ref slug, value);
                TrackingService.SetCurrentScreen<PostContentViewModel>($"{ENavigationPage.News}/{ENewsSubPage.Content}/{value}");
            }
        }

        string name;
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        string description;
        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
            
        }

        DateTimeOffset? date;
        public DateTimeOffset? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

        TimeSpan? averageReadingTime;
        public TimeSpan? AverageReadingTime
        {
            get => averageReadingTime;
            set => this.RaiseAndSetIfChanged(ref averageReadingTime, value);
        }

        string media;
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }

        string author;
        public string Author
        {
            get => author;
            set => this.RaiseAndSetIfChanged(ref author, value);
        }

        string videoUrl;
        public string VideoUrl
        {
            get => videoUrl;
            set
            {
                // The value is stored first because ProcessVideoUrl reads it back through the
                // VideoUrl getter, and the processing reruns on every assignment.
                this.RaiseAndSetIfChanged(ref videoUrl, value);
                ProcessVideoUrl();              
            }
        }

        string processedYouTubeVideoUrl;
        public string ProcessedYouTubeVideoUrl
        {
            get => processedYouTubeVideoUrl;
            set => this.RaiseAndSetIfChanged(ref processedYouTubeVideoUrl, value);
        }

        string processedSelfHostedVideoUrl;
        public string ProcessedSelfHostedVideoUrl
        {
            get => processedSelfHostedVideoUrl;
            set => this.RaiseAndSetIfChanged(ref processedSelfHostedVideoUrl, value);
        }

        /// <summary>
        /// Null until ProcessVideoUrl first runs, then true even when VideoUrl was empty or
        /// whitespace.
        /// </summary>
        bool? isVideoProcessed;
        public bool? IsVideoProcessed
        {
            get => isVideoProcessed;
            set => this.RaiseAndSetIfChanged(ref isVideoProcessed, value);
        }

        /// <summary>
        /// Stays null when VideoUrl is empty or whitespace. Otherwise it is false for the YouTube
        /// branch and true for any other URL.
        /// </summary>
        bool? isSelfHostedVideo;
        public bool? IsSelfHostedVideo
        {
            get => isSelfHostedVideo;
            set => this.RaiseAndSetIfChanged(ref isSelfHostedVideo, value);
        }

        bool isPromotion;
        public bool IsPromotion
        {
            get => isPromotion;
            set => this.RaiseAndSetIfChanged(ref isPromotion, value);
        }

        /// <summary>
        /// Lazily created on first read; it runs IWannaPlayClick, which opens the promotion
        /// registration popup.
        /// </summary>
        Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand iWannaPlayCommand;
        public Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand IWannaPlayCommand => iWannaPlayCommand ?? (iWannaPlayCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(IWannaPlayClick));

        // Actions

        Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand shareCommand;
        public Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand ShareCommand => shareCommand ?? (shareCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(Share));

        public PostContentViewModel(Guid? itemId)
            : base(itemId)
        {
            newsRESTService = ViewModelLocator.ResolveService<INewsRESTService>();
            shareService = ViewModelLocator.ResolveService<IShareService>();
            audioService = ViewModelLocator.ResolveService<IAudioService>();
            promotionRegistrationRESTService = ViewModelLocator.ResolveService<IPromotionRESTService>();

            // Not awaited, so construction returns at once and the properties fill in as the
            // requests complete. InitializeAsync catches its own exceptions, so a failed load only
            // leaves properties at their defaults.
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Initialize all fields on long running tasks.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                // Both lambdas run on thread-pool threads, so the property setters and their
                // change notifications fire off the main thread. WhenAll waits for both tasks. If
                // one throws, the other still finishes and keeps its assignments, and the
                // exception reaches the catch below.
                await Task.WhenAll(new List<Task>
                {

                    Task.Run(async () =>
                    {
                        // A null result leaves every field unset and raises no error.
                        var dataItem = (await newsRESTService.GetNewsItemAsync(new NewsItemRequest(itemIdToLoad), cancellationTokenSource));
                        if (dataItem != null)
                        {
                            Name = dataItem.Name;
                            Description = dataItem.Description;
                            Date = dataItem.Date;
                            AverageReadingTime = dataItem.AverageReadingTime;
                            Media = dataItem.Media;
                            Author = dataItem.Author;
                            // This assignment runs ProcessVideoUrl immediately with the new value,
                            // before Slug and the other fields below are set.
                            VideoUrl = dataItem.VideoUrl;
                            Slug = dataItem.Slug;
                            IsPromotion = dataItem.IsPromotion;
                            // ItemId is overwritten with the server's id, and RegisterClickAsync
                            // sends this value as PromotionId.
                            ItemId = dataItem.ItemId;
                        }
                    }),

                    Task.Run(async () =>
                    {
                        // The post id is passed with paging values 0 and 5 and a null second
                        // argument.
                        RelatedStories = await newsRESTService.GetNewsRelatedItemsAsync(new NewsRelatedItemRequest(itemIdToLoad, null, 0, 5), cancellationTokenSource);
                    })
                });
            }
            catch (Exception e)
            {
                // The exception is reported to App Center with a fixed message and the class and
                // method names, and it is not rethrown.
                var properties = new Dictionary<string, string> { { "Message", "There was a problem when trying to initialize data." }, { "PostContentViewModel", "InitializeAsync" } };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, properties);
            }
        }

        #region PrivateMethods

        void ProcessVideoUrl()
        {
            if (!string.IsNullOrWhiteSpace(VideoUrl))
            {
                if (VideoUrl.StartsWith("https://youtube.com") || VideoUrl.StartsWith("https://www.youtube.com"))
                {
                    // The video address is appended unchanged as the url query parameter of an
                    // embedding page address.
                    ProcessedYouTubeVideoUrl = "https://embed.example/youtubeembedder.php?secret=YOUR_EMBEDDER_SECRET&url=" + VideoUrl;
                    IsSelfHostedVideo = false;
                }
                else
                {
                    ProcessedSelfHostedVideoUrl = VideoUrl;
                    IsSelfHostedVideo = true;
                }
            }

            // This runs after either branch and also when VideoUrl is empty.
            IsVideoProcessed = true;
        }

        /// <summary>
        /// Stops the audio service when the video element is buffering or playing; every other
        /// state is ignored.
        /// </summary>
        public async Task HandleAudioFocusAsync(MediaElementState mediaElementState)
        {
            switch (mediaElementState)
            {
                case MediaElementState.Buffering:
                case MediaElementState.Playing:
                    await audioService.StopAsync();
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Resolves the popup's view model from the locator, clears earlier input and points
        /// PromotionPost at this post before showing the popup. If StartPageNavigation is null, no
        /// popup appears but the view model is still reset.
        /// </summary>
        async Task IWannaPlayClick()
        {
            // Clean before showing the Promotion Registration, which registers for this post
            var promotionRegistration = ViewModelLocator.ResolveService<PromotionRegistrationPopupViewModel>();
            promotionRegistration.Clear();
            promotionRegistration.PromotionPost = this;

            StartPage.StartPageNavigation?.ShowPopup(new PromotionRegistrationPopup());

            // No awaited work comes before this line; it only satisfies the async signature that
            // AsyncCommand needs.
            await Task.CompletedTask;
        }

        /// <summary>
        /// The nested checks require first name, last name and email in that order, and the first
        /// empty or whitespace field stops the request. Because result starts as Error, a
        /// validation failure shows Error's numeric value with the DREG prefix. Other server
        /// statuses show SREG, and exceptions show EREG. For example, an empty last name skips the
        /// request, shows a DREG alert and is logged below with LastName marked "empty".
        /// </summary>
        public async Task RegisterClickAsync()
        {
            EPromotionRegistrationStatus result = EPromotionRegistrationStatus.Error;
            var promotionRegistration = ViewModelLocator.ResolveService<PromotionRegistrationPopupViewModel>();
            try
            {
                // Because of the null-conditional reads, a missing popup view model fails this
                // first check and shows the DREG alert.
                if (!string.IsNullOrWhiteSpace(promotionRegistration?.FirstName))
                {
                    if (!string.IsNullOrWhiteSpace(promotionRegistration?.LastName))
                    {
                        if (!string.IsNullOrWhiteSpace(promotionRegistration?.EmailAddress))
                        {
                            // The name sent is the first and last name joined by a single space.
                            result = await promotionRegistrationRESTService.RegisterAsync(new PromotionRegistrationViewModel()
                            {
                                PromotionId = ItemId,
                                Name = promotionRegistration?.FirstName + " " + promotionRegistration?.LastName,
                                EmailAddress = promotionRegistration.EmailAddress
                            }, cancellationTokenSource);

                            if (result == EPromotionRegistrationStatus.Registered)
                            {
                                await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, Common.Constants.Language.Current.MarketingPromotionInfoRegistered, Common.Constants.Language.Current.DialogOK);
                            }
                            else if (result == EPromotionRegistrationStatus.AlreadyRegistered)
                            {
                                await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, Common.Constants.Language.Current.MarketingPromotionErrorAlreadyRegistered, Common.Constants.Language.Current.DialogOK);
                            }
                            else
                            {
                                await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, $"{Common.Constants.Language.Current.MarketingPromotionErrorUnknown} (Hibakód: SREG{(int)result})", Common.Constants.Language.Current.DialogOK);
                            }
                        }
                        else
                        {
                            await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, $"{Common.Constants.Language.Current.MarketingPromotionErrorUnknown} (Hibakód: DREG{(int)result})", Common.Constants.Language.Current.DialogOK);
                        }
                    }
                    else
                    {
                        await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, $"{Common.Constants.Language.Current.MarketingPromotionErrorUnknown} (Hibakód: DREG{(int)result})", Common.Constants.Language.Current.DialogOK);
                    }
                }
                else
                {
                    await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, $"{Common.Constants.Language.Current.MarketingPromotionErrorUnknown} (Hibakód: DREG{(int)result})", Common.Constants.Language.Current.DialogOK);
                }

                // SREG means server error at registering.
                // DREG means data error at registering.
                if (result != EPromotionRegistrationStatus.AlreadyRegistered && result != EPromotionRegistrationStatus.Registered)
                {
                    var properties = new Dictionary<string, string> { { "Description", "There was an error while registering user to the promotion." }, { "EPromotionRegistrationStatus", result.ToString() }, { "Exception", "Invalid data or result is invalid." }, { "FirstName", string.IsNullOrWhiteSpace(promotionRegistration?.FirstName) ? "empty" : "provided" }, { "LastName", string.IsNullOrWhiteSpace(promotionRegistration?.LastName) ? "empty" : "provided" }, { "EmailAddress", string.IsNullOrWhiteSpace(promotionRegistration?.EmailAddress) ? "empty" : "provided" } };
                    // Nothing was thrown on this path, so a new exception with an empty message
                    // carries the properties to TrackError.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception(""), properties);
                }
            }
            catch (Exception e)
            {
                // The Exception entry holds the caught exception's text. The status is still Error
                // if the request itself threw, or it is the server's status if the failure came
                // later while an alert was being shown.
                var properties = new Dictionary<string, string> { { "Description", "There was an error while registering user to the promotion." }, { "EPromotionRegistrationStatus", result.ToString() }, { "Exception", e.ToString() }, { "FirstName", string.IsNullOrWhiteSpace(promotionRegistration?.FirstName) ? "empty" : "provided" }, { "LastName", string.IsNullOrWhiteSpace(promotionRegistration?.LastName) ? "empty" : "provided" }, { "EmailAddress", string.IsNullOrWhiteSpace(promotionRegistration?.EmailAddress) ? "empty" : "provided" } };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, properties);
                await DisplayAlertHelper.ShowDisplayAlert(Common.Constants.Language.Current.MarketingPromotionDialogName, $"{Common.Constants.Language.Current.MarketingPromotionErrorUnknown} (Hibakód: EREG{(int)result})", Common.Constants.Language.Current.DialogOK);
            }
        }

        /// <summary>
        /// Share content.
        /// </summary>
        Task Share()
        {
            // Shares the News Content route with the slug, and uses a fixed fallback title when
            // Name is null.
            return shareService.ShareContentAsync(ENavigationPage.News, ENewsSubPage.Content, Slug, Name ?? "Hírek");
        }

        public override void Dispose()
        {
            // The favorite handler is disposed before the base class.
            Favorite.Dispose();
            base.Dispose();
        }

    }
}
