/*
 * Declares the asynchronous radio calls. The channel list comes back as an observable collection
 * of RadioViewModel, while listening options and now-playing items come back as plain Lists. Only
 * the now-playing call takes a request, a NowPlayingRequest. Each call has an optional
 * CancellationTokenSource defaulting to null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Requests;
using Common.ViewModels.Radios;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Radio calls: the channels, their listening options and the now-playing items.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IRadioRESTService
    {
        Task<ObservableCollection<RadioViewModel>> GetRadioItemsAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<List<ListeningOptionViewModel>> GetRadioListeningOptions(CancellationTokenSource cancellationTokenSource = null);

        Task<List<NowPlayingViewModel>> GetRadioNowPlayingItems(NowPlayingRequest nowPlayingRequest, CancellationTokenSource cancellationTokenSource = null);
    }
}
