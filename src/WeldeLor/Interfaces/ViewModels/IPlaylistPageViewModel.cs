using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.ViewModels
{
    /// <summary>
    /// Marks the playlists page view model; no caller reaches it through this interface.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPlaylistPageViewModel
    {
    }
}
