/*
 * Extends a podcast item with audio size, optional length and date, and with download and playback
 * state that Json.NET skips. The constructor subscribes through Xamarin.Forms MessagingCenter to
 * "AudioPositionChanged" messages sent with a string sender, and copies a message's position in
 * milliseconds into Position when its ItemId matches this item's. Dispose unsubscribes first and
 * then runs the base Dispose; the finalizer also calls Dispose.
 */
using Common.Interfaces.Models;
using Common.Interfaces.ViewModels.Podcast;
using Newtonsoft.Json;
using WeldeLor.Models.Messages;
using ReactiveUI;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public class PodcastItemAudioViewModel : PodcastItemViewModel, IPodcastItemAudioViewModel, IAudioItemModel
    {
        private string size;
        /// <summary>
        /// Nullable, so an unknown length is null and omitted from output.
        /// </summary>
        private TimeSpan? length;
        private DateTimeOffset? date;
        /// <summary>
        /// This and the three members below are JsonIgnore'd, so after a JSON round trip they
        /// return to 0 or false.
        /// </summary>
        private double downloadingProgress;
        private bool isDownloading;
        private bool isPlaying;
        /// <summary>
        /// Milliseconds as a double, not a TimeSpan as in MediaItemViewModel.
        /// </summary>
        private double position;

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Size
        {
            get => size;
            set => this.RaiseAndSetIfChanged(ref size, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Length
        {
            get => length;
            set => this.RaiseAndSetIfChanged(ref length, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public double DownloadingProgress
        {
            get => downloadingProgress;
            set => this.RaiseAndSetIfChanged(ref downloadingProgress, value);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public bool IsDownloading
        {
            get => isDownloading;
            set => this.RaiseAndSetIfChanged(ref isDownloading, value);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public bool IsPlaying
        {
            get => isPlaying;
            set => this.RaiseAndSetIfChanged(ref isPlaying, value);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public double Position
        {
            get => position;
            set => this.RaiseAndSetIfChanged(ref position, value);
        }

        public PodcastItemAudioViewModel()
        {
            // The sender type string, the message type and the message name here must match those
            // used by the publisher, or this handler never runs.
            MessagingCenter.Subscribe<string, AudioPositionChangedMessage>(this, "AudioPositionChanged", (_, message) =>
            {
                // Messages for other items are skipped, so one broadcast updates only the matching
                // item.
                if (ItemId == message.ItemId)
                {
                    // TotalMilliseconds keeps fractions; for example a position of 1.5 seconds
                    // becomes 1500.
                    Position = message.Position.TotalMilliseconds;
                }
            });
        }

        ~PodcastItemAudioViewModel()
        {
            // Runs the same unsubscribe and base cleanup as an explicit Dispose call.
            Dispose();
        }

        public override string ToString() => $"{Name} Media: {Media}";

        public override void Dispose()
        {
            // Uses the same sender type, message type and name as the constructor's Subscribe, so
            // that subscription is removed.
            MessagingCenter.Unsubscribe<string, AudioPositionChangedMessage>(this, "AudioPositionChanged");

            base.Dispose();
        }
    }
}
