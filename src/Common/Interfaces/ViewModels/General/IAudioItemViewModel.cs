/*
 * Adds an integer Index to the members of IAudioItemModel.
 */
using Xamarin.Forms.Internals;
using Common.Interfaces.Models;

namespace Common.Interfaces.ViewModels.General
{
    [Preserve(AllMembers = true)]
    public interface IAudioItemViewModel : IAudioItemModel
    {
        int Index { get; set; }
    }
}
