/*
 * Copies the six now-playing fields from one view model onto another. Each field is assigned only
 * when its value differs, so setters run just for fields that actually changed. This matters if
 * the setters raise change notifications.
 */
using Common.ViewModels.Radios;

namespace WeldeLor.Helpers
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public static class RadioNowPlayingHelper
    {
        public static void CopyNowPlayingData(NowPlayingViewModel fromNowPlaying, NowPlayingViewModel toNowPlaying)
        {
            // Both arguments must be non-null. The != checks compare strings by value, while other
            // reference types compare by reference unless they overload the operator.
            if (toNowPlaying.Album != fromNowPlaying.Album)
            {
                toNowPlaying.Album = fromNowPlaying.Album;
            }
            if (toNowPlaying.Artist != fromNowPlaying.Artist)
            {
                toNowPlaying.Artist = fromNowPlaying.Artist;
            }
            if (toNowPlaying.CoverArtUrl != fromNowPlaying.CoverArtUrl)
            {
                toNowPlaying.CoverArtUrl = fromNowPlaying.CoverArtUrl;
            }
            if (toNowPlaying.Position != fromNowPlaying.Position)
            {
                toNowPlaying.Position = fromNowPlaying.Position;
            }
            if (toNowPlaying.RadioId != fromNowPlaying.RadioId)
            {
                toNowPlaying.RadioId = fromNowPlaying.RadioId;
            }
            if (toNowPlaying.Title != fromNowPlaying.Title)
            {
                toNowPlaying.Title = fromNowPlaying.Title;
            }
        }
    }
}
