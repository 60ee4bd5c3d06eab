using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The listening position of podcast items, kept locally and on the server.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPodcastService
    {
        Task GetPodcastStatesAsync(List<Guid> podcastIds);

        Task SetPodcastStateAsync(Guid? podcastId, TimeSpan position);
    }
}
