/*
 * Fetches radio data from the server. Each method posts to one route on
 * ConstantsSystem.serverRESTUri through the injected IRestService's PostAsync and returns the
 * deserialized list. Three calls send no body; only the now-playing call sends a
 * NowPlayingRequest. The optional CancellationTokenSource is forwarded by name in every method,
 * and the class keeps no state besides the service.
 */
using Common.Models.Requests;
using Common.ViewModels.Radios;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping these members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RadiosRESTService : IRadioRESTService
    {
        /// <summary>
        /// Set once in the constructor and shared by every method.
        /// </summary>
        public readonly IRestService restService;

        /// <summary>
        /// Not checked for null, so a missing service shows up on the first request.
        /// </summary>
        public RadiosRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Gets the radio items
        /// </summary>
        /// <returns>The radio items.</returns>
        public async Task<ObservableCollection<RadioViewModel>> GetRadioItemsAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            // Uses the body-less PostAsync overload, so the route alone decides which radios are
            // returned.
            return await restService.PostAsync<ObservableCollection<RadioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetRadioItemsRoute, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the radio items
        /// </summary>
        /// <returns>The radio items.</returns>
        public async Task<ObservableCollection<RadioViewModel>> GetAllRadioItemsAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            // Same overload and result type as GetRadioItemsAsync, but it posts to the all-radios
            // route.
            return await restService.PostAsync<ObservableCollection<RadioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetAllRadioItemsRoute, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the radio listening options
        /// </summary>
        /// <returns>The radio listening options.</returns>
        public async Task<List<ListeningOptionViewModel>> GetRadioListeningOptions(CancellationTokenSource cancellationTokenSource = null)
        {
            // Listening options come back as a plain List rather than an ObservableCollection.
            return await restService.PostAsync<List<ListeningOptionViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetRadioListeningOptionsRoute, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the radio now playing items.
        /// </summary>
        /// <returns>The radio now playing items.</returns>
        public async Task<List<NowPlayingViewModel>> GetRadioNowPlayingItems(NowPlayingRequest nowPlayingRequest, CancellationTokenSource cancellationTokenSource = null)
        {
            // The only radio call that sends a body: the NowPlayingRequest is posted, and the
            // now-playing entries are returned as a List.
            return await restService.PostAsync<NowPlayingRequest, List<NowPlayingViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetRadioNowPlayingItemsRoute, nowPlayingRequest, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
