/*
 * Describes one playable media entry for UI binding: identifier and display text, cover art and
 * media URLs, stream format and type, live and podcast flags, and length and current position.
 * Every setter uses RaiseAndSetIfChanged, so a notification fires only when the new value differs
 * from the stored one. No Json.NET attributes are applied here, unlike the sibling view models,
 * and ToString joins the identifier, artist, title and both URLs into one line.
 */
using Common.Enumerators.Settings;
using Common.Interfaces.ViewModels.General;
using Common.Models.General;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.General
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being stripped by the Xamarin linker, since
    /// these properties may be reached only by reflection through bindings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MediaItemViewModel : ReactiveViewModelBase, IMediaItemViewModel
    {
        #region Fields

        /// <summary>
        /// Guid.Empty until assigned.
        /// </summary>
        private Guid id;
        private string name;
        private string artist;
        private string title;
        private string coverArtUrl;
        private string mediaUrl;
        private EStreamFormat format;
        private EStreamType type;
        private bool isLive;
        private bool isPodcast;
        private TimeSpan length;
        private TimeSpan position;

        #endregion

        #region Properties

        public Guid Id
        {
            get => id;
            set => this.RaiseAndSetIfChanged(ref id, value);
        }

        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        public string Artist
        {
            get => artist;
            set => this.RaiseAndSetIfChanged(ref artist, value);
        }

        public string Title
        {
            get => title;
            set => this.RaiseAndSetIfChanged(ref title, value);
        }

        public string CoverArtUrl
        {
            get => coverArtUrl;
            set => this.RaiseAndSetIfChanged(ref coverArtUrl, value);
        }

        /// <summary>
        /// CoverArtUrl and MediaUrl are plain strings; nothing here checks that they are valid
        /// URIs.
        /// </summary>
        public string MediaUrl
        {
            get => mediaUrl;
            set => this.RaiseAndSetIfChanged(ref mediaUrl, value);
        }

        /// <summary>
        /// Format and Type default to the first value of their enums until set.
        /// </summary>
        public EStreamFormat Format
        {
            get => format;
            set => this.RaiseAndSetIfChanged(ref format, value);
        }

        public EStreamType Type
        {
            get => type;
            set => this.RaiseAndSetIfChanged(ref type, value);
        }

        /// <summary>
        /// IsLive and IsPodcast are independent flags; nothing here stops both from being true.
        /// </summary>
        public bool IsLive
        {
            get => isLive;
            set => this.RaiseAndSetIfChanged(ref isLive, value);
        }

        public bool IsPodcast
        {
            get => isPodcast;
            set => this.RaiseAndSetIfChanged(ref isPodcast, value);
        }

        public TimeSpan Length
        {
            get => length;
            set => this.RaiseAndSetIfChanged(ref length, value);
        }

        /// <summary>
        /// Same TimeSpan type as Length, so the two compare directly; both are TimeSpan.Zero until
        /// set.
        /// </summary>
        public TimeSpan Position
        {
            get => position;
            set => this.RaiseAndSetIfChanged(ref position, value);
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override string ToString() => $"{Id} {Artist} - {Title} - Media: {CoverArtUrl} - Media: {MediaUrl}";

        #endregion
    }
}
