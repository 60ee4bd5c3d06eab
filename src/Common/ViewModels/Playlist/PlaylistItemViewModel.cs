/*
 * Holds one playlist entry for binding and JSON: identifier, slug, name, description, editor,
 * owning category, optional date and media. Every setter uses RaiseAndSetIfChanged, so an equal
 * assignment raises nothing. All members except ItemId are marked NullValueHandling.Ignore, which
 * only takes effect on the reference and nullable ones; a null slug, name, description, editor,
 * date or media is left out of output, and a JSON null for them leaves the current value.
 */
using Common.Interfaces.ViewModels.Playlist;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Playlist
{
    /// <summary>
    /// <see cref="PlaylistItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistItemViewModel : ReactiveViewModelBase, IPlaylistItemViewModel
    {
        /// <summary>
        /// Marked without null handling, so it is always written by Json.NET, as Guid.Empty when
        /// unset.
        /// </summary>
        private Guid itemId;
        private string slug;
        private string name;
        private string description;
        private string editor;
        /// <summary>
        /// A non-nullable Guid, so its NullValueHandling.Ignore never applies: it is written even
        /// as Guid.Empty, and when the JSON has no category the value stays Guid.Empty.
        /// </summary>
        private Guid categoryId;
        /// <summary>
        /// Nullable, so an entry with no date stays null and is omitted from output.
        /// </summary>
        private DateTime? date;
        private string media;

        /// <inheritdoc/>
        [JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Editor
        {
            get => editor;
            set => this.RaiseAndSetIfChanged(ref editor, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid CategoryId
        {
            get => categoryId;
            set => this.RaiseAndSetIfChanged(ref categoryId, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }
    }
}
