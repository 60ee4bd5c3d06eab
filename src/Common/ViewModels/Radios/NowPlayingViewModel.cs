/*
 * Holds one now-playing entry for a radio: the track's artist, album, title and cover art URL, a
 * Position slot number and when it was last updated. Properties are mapped to JSON and raise
 * change notifications when their value changes. RadioViewModel keeps five of these as its
 * neighbouring now-playing slots.
 */
using Common.Interfaces.ViewModels.Radios;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public class NowPlayingViewModel : ReactiveObject, INowPlayingViewModel
    {
        private Guid id;
        private string artist;
        private string album;
        private string title;
        private string coverArtUrl;
        private Guid radioId;
        private sbyte position;
        private DateTime? lastUpdated;

        [JsonProperty]
        public Guid Id
        {
            get => id;
            set => this.RaiseAndSetIfChanged(ref id, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Artist
        {
            get => artist;
            set => this.RaiseAndSetIfChanged(ref artist, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Album
        {
            get => album;
            set => this.RaiseAndSetIfChanged(ref album, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Title
        {
            get => title;
            set => this.RaiseAndSetIfChanged(ref title, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CoverArtUrl
        {
            get => coverArtUrl;
            set => this.RaiseAndSetIfChanged(ref coverArtUrl, value);
        }

        [JsonProperty]
        public Guid RadioId
        {
            get => radioId;
            set => this.RaiseAndSetIfChanged(ref radioId, value);
        }

        /// <summary>
        /// As an sbyte, Position holds only -128 to 127, so a JSON value outside that range cannot
        /// be read into it.
        /// </summary>
        [JsonProperty]
        public sbyte Position
        {
            get => position;
            set => this.RaiseAndSetIfChanged(ref position, value);
        }

        /// <summary>
        /// Without NullValueHandling.Ignore, a null LastUpdated is written as an explicit null, and
        /// a JSON null clears it on read.
        /// </summary>
        [JsonProperty]
        public DateTime? LastUpdated
        {
            get => lastUpdated;
            set => this.RaiseAndSetIfChanged(ref lastUpdated, value);
        }

        public override string ToString()
        {
            // For example, Position 0, Artist "A", Title "B" and no cover art give the two GUIDs
            // followed by "0 A - B - Media: ", with an empty media part.
            return string.Format("{0} {1} {2} {3} - {4} - Media: {5}", Id, RadioId, Position, Artist, Title, CoverArtUrl);
        }
    }
}
