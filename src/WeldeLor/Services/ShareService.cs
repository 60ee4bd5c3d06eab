/*
 * Builds a public web link for a channel, news item, playlist or podcast, then opens the platform
 * share sheet with that link and a title. GetWebLink picks the path from the navigation page and,
 * for podcasts, from the sub-page, then resolves it against baseUri.
 */
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace WeldeLor.Services
{
    public class ShareService : IShareService
    {
        /// <summary>
        /// Relative paths resolve per RFC 3986: if the path of ConstantsSystem.webUrl does not end
        /// in '/', its last segment is replaced.
        /// </summary>
        public static Uri baseUri = new Uri(ConstantsSystem.webUrl);

        /// <summary>
        /// The slug is placed into the path unchanged.
        /// </summary>
        public async Task ShareContentAsync(ENavigationPage navigationPage, Enum subPage, string slug, string title)
        {
            var request = new ShareTextRequest
            {
                Uri = GetWebLink(navigationPage, subPage, slug),
                Title = title
            };

            await Share.RequestAsync(request);
        }

        string GetWebLink(ENavigationPage navigationPage, Enum subPage, string slug)
        {
            switch (navigationPage)
            {
                case ENavigationPage.Channels:
                    return new Uri(baseUri, $"csatornak/{slug}").ToString();
                case ENavigationPage.News:
                    return new Uri(baseUri, $"hirek/{slug}").ToString();
                case ENavigationPage.Playlists:
                    return new Uri(baseUri, $"playlist/{slug}").ToString();
                case ENavigationPage.Podcasts:
                    // Podcasts need subPage to be an EPodcastSubPage of Album or Content. A null
                    // or any other value breaks out to the throw.
                    if (subPage is EPodcastSubPage type)
                    {
                        switch (type)
                        {
                            case EPodcastSubPage.Album:
                                return new Uri(baseUri, $"podcast/album/{slug}").ToString();
                            case EPodcastSubPage.Content:
                                return new Uri(baseUri, $"podcast/{slug}").ToString();
                        }
                    }
                    break;
            }

            // Every page not listed above reaches this line, so sharing it throws before the share
            // sheet opens.
            throw new NotSupportedException($"{navigationPage}/{subPage}/{slug} is not supported to share.");
        }
    }
}
