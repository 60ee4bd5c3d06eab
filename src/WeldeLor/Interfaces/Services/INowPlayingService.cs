using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.ViewModels.Radios;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The now-playing lists of the radios, polled from the server and handed to
    /// OnNowPlayingChangedAsync.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface INowPlayingService
    {
        Func<IList<NowPlayingViewModel>, Task> OnNowPlayingChangedAsync { get; set; }

        void SubscribeRadioUpdates(List<Guid> radioIds);

        void UnsubscribeRadioUpdates();

        void ReloadNowPlayingData();
    }
}
