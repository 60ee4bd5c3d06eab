/*
 * Represents one radio channel read from JSON, with its images, an active flag and a display
 * order, plus five now-playing slots that are not serialized. Favorite and Radiovision are helper
 * view models built on first access from the Id at that moment, and Dispose releases the favorite
 * helper. The constructor fills every now-playing slot with an empty entry, so bindings start with
 * objects rather than nulls.
 */
using Common.Enumerators.User;
using Common.Interfaces.ViewModels.Radios;
using Newtonsoft.Json;
using WeldeLor.ViewModels.General;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public class RadioViewModel : ReactiveObject, IRadioViewModel, IDisposable
    {
        private FavoriteHandlingViewModel favorite;
        private RadiovisionHandlingViewModel radiovision;
        private Guid id;
        private string name;
        private string slug;
        private string description;
        private string coverUrl;
        private string logoUrl;
        private string backgroundUrl;
        private string bannerUrl;
        private string playIconUrl;
        private bool? isActive;
        private int order;
        private NowPlayingViewModel previousNowPlaying;
        private NowPlayingViewModel earlierNowPlaying;
        private NowPlayingViewModel currentNowPlaying;
        private NowPlayingViewModel nextNowPlaying;
        private NowPlayingViewModel laterNowPlaying;

        /// <summary>
        /// Created lazily with the Id current at first access; if Id is assigned afterwards, the
        /// existing helper keeps the earlier Id. After Dispose clears the field, the next access
        /// builds a fresh helper.
        /// </summary>
        public FavoriteHandlingViewModel Favorite => favorite ?? (favorite = new FavoriteHandlingViewModel(Common.Enumerators.User.EContentType.Channel, Id));

        /// <summary>
        /// Built lazily from the Id at first access, like Favorite, and then reused for the life of
        /// this object.
        /// </summary>
        public RadiovisionHandlingViewModel Radiovision => radiovision ?? (radiovision = new RadiovisionHandlingViewModel(Id));

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid Id
        {
            get => id;
            set => this.RaiseAndSetIfChanged(ref id, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CoverUrl
        {
            get => coverUrl;
            set => this.RaiseAndSetIfChanged(ref coverUrl, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LogoUrl
        {
            get => logoUrl;
            set => this.RaiseAndSetIfChanged(ref logoUrl, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackgroundUrl
        {
            get => backgroundUrl;
            set => this.RaiseAndSetIfChanged(ref backgroundUrl, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BannerUrl
        {
            get => bannerUrl;
            set => this.RaiseAndSetIfChanged(ref bannerUrl, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PlayIconUrl
        {
            get => playIconUrl;
            set => this.RaiseAndSetIfChanged(ref playIconUrl, value);
        }

        /// <summary>
        /// Nullable, so a missing or null JSON value leaves IsActive null, which is distinct from
        /// false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsActive
        {
            get => isActive;
            set => this.RaiseAndSetIfChanged(ref isActive, value);
        }        
        
        public int Order
        {
            get => order;
            set => this.RaiseAndSetIfChanged(ref order, value);
        }

        /// <summary>
        /// The five slots are marked JsonIgnore, so they are neither read from nor written to JSON
        /// and must be assigned in code.
        /// </summary>
        [JsonIgnore]
        public NowPlayingViewModel EarlierNowPlaying
        {
            get => earlierNowPlaying;
            set => this.RaiseAndSetIfChanged(ref earlierNowPlaying, value);
        }

        [JsonIgnore]
        public NowPlayingViewModel PreviousNowPlaying
        {
            get => previousNowPlaying;
            set => this.RaiseAndSetIfChanged(ref previousNowPlaying, value);
        }

        [JsonIgnore]
        public NowPlayingViewModel CurrentNowPlaying
        {
            get => currentNowPlaying;
            set => this.RaiseAndSetIfChanged(ref currentNowPlaying, value);
        }

        [JsonIgnore]
        public NowPlayingViewModel NextNowPlaying
        {
            get => nextNowPlaying;
            set => this.RaiseAndSetIfChanged(ref nextNowPlaying, value);
        }

        [JsonIgnore]
        public NowPlayingViewModel LaterNowPlaying
        {
            get => laterNowPlaying;
            set => this.RaiseAndSetIfChanged(ref laterNowPlaying, value);
        }


        /// <summary>
        /// Each slot gets its own empty NowPlayingViewModel, so reading a value such as
        /// CurrentNowPlaying.Title gives null text instead of a null reference.
        /// </summary>
        public RadioViewModel()
        {
            EarlierNowPlaying = new NowPlayingViewModel();
            PreviousNowPlaying = new NowPlayingViewModel();
            CurrentNowPlaying = new NowPlayingViewModel();
            NextNowPlaying = new NowPlayingViewModel();
            LaterNowPlaying = new NowPlayingViewModel();
        }
        /// <summary>
        /// Runs the same Dispose when the object is finalized, so the favorite helper is released
        /// even if Dispose is never called.
        /// </summary>
        ~RadioViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes and clears only the favorite helper. Calling it again does nothing, because the
        /// null-conditional call skips a cleared field, and reading Favorite later builds a new
        /// helper.
        /// </summary>
        public void Dispose()
        {
            this.favorite?.Dispose();
            this.favorite = null;
        }

    }
}
