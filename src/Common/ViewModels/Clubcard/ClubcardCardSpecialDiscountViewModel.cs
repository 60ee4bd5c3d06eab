/*
 * Holds one club card special discount as read from JSON and prepares it for display. Setting
 * Status picks a list of image transformations (blur, grayscale or none), then blanks and restores
 * both media URLs so that bound images see a change and redraw with the new list. Setting VideoUrl
 * sorts the link into a YouTube embed URL or a self-hosted URL and flags which kind it is.
 * Bindable properties raise change notifications through ReactiveUI, and both of these setters run
 * their follow-up work even when the assigned value is unchanged.
 */
using Common.Enumerators.Galbeno;
using Common.Enumerators.Clubcard;
using Common.Interfaces.ViewModels.Clubcard;
using Common.Models.General;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace Common.ViewModels.Clubcard
{
    public class ClubcardCardSpecialDiscountViewModel : ReactiveObject
    {
        private string mediaMobile;
        private string mediaWeb;
        private string videoUrl;
        private bool isFeatured;
        private SpecialDiscountStatus status;
        private CardLevel? clubcardMinimumLevel;
        private bool? clubcardSendCode;
        private string clubcardCouponCode;
        private string code;
        private string processedYouTubeVideoUrl;
        private string processedSelfHostedVideoUrl;
        /// <summary>
        /// Becomes true after every ProcessVideoUrl call, including calls where VideoUrl is empty
        /// and no processed URL was written.
        /// </summary>
        private bool isVideoProcessed;
        private bool isSelfHostedVideo;

        [JsonProperty]
        public Guid Id { get; set; }

        [JsonProperty]
        public string Slug { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null leaves the current value untouched on read,
        /// and a null value is left out on write; the same holds for the other properties marked
        /// this way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MediaMobile
        {
            get => mediaMobile;
            set => this.RaiseAndSetIfChanged(ref mediaMobile, value);

        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MediaWeb
        {
            get => mediaWeb;
            set => this.RaiseAndSetIfChanged(ref mediaWeb, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string VideoUrl
        {
            get => videoUrl;
            set
            {
                this.RaiseAndSetIfChanged(ref videoUrl, value);
                // Runs after the notification on every assignment, even one with the same value,
                // so the processed video fields are recomputed each time VideoUrl is set.
                ProcessVideoUrl();
            }
        }

        [JsonProperty]
        public bool IsFeatured
        {
            get => isFeatured;
            set => this.RaiseAndSetIfChanged(ref isFeatured, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CardLevel? ClubcardMinimumLevel
        {
            get => clubcardMinimumLevel;
            set => this.RaiseAndSetIfChanged(ref clubcardMinimumLevel, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? ClubcardSendCode
        {
            get => clubcardSendCode;
            set => this.RaiseAndSetIfChanged(ref clubcardSendCode, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ClubcardCouponCode
        {
            get => clubcardCouponCode;
            set => this.RaiseAndSetIfChanged(ref clubcardCouponCode, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code
        {
            get => code;
            set => this.RaiseAndSetIfChanged(ref code, value);
        }

        [JsonProperty]
        public SpecialDiscountStatus Status
        {
            get => status;
            set
            {
                this.RaiseAndSetIfChanged(ref status, value); 
                // Called on every assignment, including deserialization and repeats of the same
                // status, so Transformations and the image reload always follow the latest write
                // to Status.
                UpdateDiscountState();
            }
        } 

        public string ProcessedYouTubeVideoUrl
        {
            get => processedYouTubeVideoUrl;
            set => this.RaiseAndSetIfChanged(ref processedYouTubeVideoUrl, value);
        }
        public string ProcessedSelfHostedVideoUrl
        {
            get => processedSelfHostedVideoUrl;
            set => this.RaiseAndSetIfChanged(ref processedSelfHostedVideoUrl, value);
        }
        public bool IsVideoProcessed
        {
            get => isVideoProcessed;
            set => this.RaiseAndSetIfChanged(ref isVideoProcessed, value);
        }
        public bool IsSelfHostedVideo
        {
            get => isSelfHostedVideo;
            set => this.RaiseAndSetIfChanged(ref isSelfHostedVideo, value);
        }

        /// <summary>
        /// Starts as an empty list, so a view bound before Status is first set gets no
        /// transformation rather than null.
        /// </summary>
        private List<ITransformation> transformations = new List<ITransformation>();

        public List<ITransformation> Transformations
        {
            get => transformations;
            set => this.RaiseAndSetIfChanged(ref transformations, value);
        }

        public ClubcardCardSpecialDiscountViewModel() { }


        /// <summary>
        /// Maps Status to transformations: AlreadyInUse gives a blur with radius 5, NotAvailable
        /// gives grayscale, and any other status gives an empty list. Each case assigns a new list
        /// instance, so the change notification fires even when the status kind has not changed.
        /// </summary>
        public void UpdateDiscountState()
        {
            switch (Status)
            {
                case SpecialDiscountStatus.AlreadyInUse:
                    Transformations = new List<ITransformation> { new BlurredTransformation() { Radius = 5 } };
                    break;
                case SpecialDiscountStatus.NotAvailable:
                    Transformations = new List<ITransformation> { new GrayscaleTransformation() };
                    break;
                default:
                    Transformations = new List<ITransformation> { };
                    break;
            }

            // Force to reload the image (forcce the refresh of the transformation)
            var mediaWeb = MediaWeb;
            // RaiseAndSetIfChanged notifies only on a real change, so the value is swapped out and
            // back to produce two notifications. If MediaWeb is already empty, neither assignment
            // changes it and nothing reloads; if it is null, both assignments notify.
            MediaWeb = string.Empty;
            MediaWeb = mediaWeb;

            // Force to reload the image (forcce the refresh of the transformation)
            var mediaMobile = MediaMobile;
            // Same swap for the mobile image, with the same empty and null cases as MediaWeb.
            MediaMobile = string.Empty;
            MediaMobile = mediaMobile;
        }

        private void ProcessVideoUrl()
        {
            // This is an exact, case-sensitive prefix check on two https youtube.com forms. Short
            // youtu.be links, http links and other subdomains fail it and go to the self-hosted
            // branch.
            if (!string.IsNullOrWhiteSpace(VideoUrl) && (VideoUrl.StartsWith("https://youtube.com") || VideoUrl.StartsWith("https://www.youtube.com")))
            {
                //Embed Youtube Video
                ProcessedYouTubeVideoUrl = "https://www.radio-stream.example/youtubeembedder.php?secret=YOUR_EMBEDDER_SECRET&url=" + VideoUrl;
                // Only the flag is reset here; a ProcessedSelfHostedVideoUrl left from an earlier
                // VideoUrl keeps its value.
                IsSelfHostedVideo = false;
            }
            else
            {
                //Embed Self Hosted Video
                if (!string.IsNullOrWhiteSpace(VideoUrl))
                {
                    // A ProcessedYouTubeVideoUrl left from an earlier VideoUrl is not cleared
                    // here.
                    ProcessedSelfHostedVideoUrl = VideoUrl;
                    IsSelfHostedVideo = true;
                }
            }
            // Also reached for null or blank input, so this flag means the URL was examined, not
            // that a playable URL exists.
            IsVideoProcessed = true;

        }
    }
}
