/*
 * Turns a NowPlayingViewModel into a metadata bundle, which it returns as a plain object.
 */
using Xamarin.Forms.Internals;
using Common.ViewModels.Radios;

namespace WeldeLor.Interfaces.Helpers
{
    [Preserve(AllMembers = true)]
    public interface IMetadataHelper
    {
        object GetMetadataBundle(NowPlayingViewModel nowPlaying);
    }
}
