/*
 * Adds an Index to the audio fields inherited from AudioItemViewModelBase, marked for Json.NET and
 * raising change notification when it changes.
 */
using Common.Interfaces.Models;
using Common.Interfaces.ViewModels.General;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using ReactiveUI;

namespace Common.ViewModels.General
{
    /// <summary>
    /// <see cref="AudioItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AudioItemViewModel : AudioItemViewModelBase, IAudioItemViewModel, IAudioItemModel
    {
        /// <summary>
        /// Zero until set.
        /// </summary>
        private int index;

        /// <inheritdoc/>
        [JsonProperty]
        public int Index
        {
            get => index;
            set => this.RaiseAndSetIfChanged(ref index, value);
        }
    }
}
