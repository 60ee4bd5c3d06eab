/*
 * Extends the playlist item view model with its audio items; a null AudioItems list is left out of
 * the JSON.
 */
using System.Collections.Generic;
using Common.ViewModels.General;
using Common.ViewModels.Playlist;
using Newtonsoft.Json;

namespace Common.Models.Playlist
{
    public class PlaylistViewModel : PlaylistItemViewModel
    {       
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<AudioItemViewModel> AudioItems { get; set; }
    }
}
