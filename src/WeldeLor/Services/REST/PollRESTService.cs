/*
 * Talks to the server's poll endpoints. Each method posts a typed request to one route on
 * ConstantsSystem.serverRESTUri through the injected IRestService's PostWithoutRetryAsync,
 * forwards the optional CancellationTokenSource and returns the deserialized result. The class
 * holds only that service, so its methods may be called in any order.
 */
using Common.Models.Requests;
using Common.ViewModels.Poll;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Threading;
using System.Threading.Tasks;

namespace WeldeLor.Services.REST
{
    public class PollRESTService : IPollRESTService
    {
        /// <summary>
        /// Assigned once in the constructor and used by every method.
        /// </summary>
        public readonly IRestService restService;

        /// <summary>
        /// The service is stored unchecked, so a null value fails only on first use.
        /// </summary>
        public PollRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// The latest poll, the chosen poll and the navigation item all take a PollRequest and
        /// differ only in route and result type.
        /// </summary>
        public async Task<PollViewModel> GetLatestPollAsync(PollRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<PollRequest, PollViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.PostGetLatestPoll, request, cancellationTokenSource: cancellationTokenSource);
        }

        public async Task<PollViewModel> GetPollAsync(PollRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This posts to the poll item route, which answers the poll named by ContentId.
            return await restService.PostWithoutRetryAsync<PollRequest, PollViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.PostGetPoll, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// The server's answer is handed back as dynamic, leaving its shape to the caller.
        /// </summary>
        public async Task<dynamic> SetPollAnswerAsync(PollAnswerRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<PollAnswerRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.PostSetPollResult, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Returns the lighter PollNavigationItemViewModel instead of the full PollViewModel.
        /// </summary>
        public async Task<PollNavigationItemViewModel> GetPollNavigationItemAsync(PollRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<PollRequest, PollNavigationItemViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.PostGetPollNavigationItem, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// The response body is deserialized directly into a bool for the given PollStateRequest.
        /// </summary>
        public async Task<bool> GetPollStateAsync(PollStateRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<PollStateRequest, bool>(ConstantsSystem.serverRESTUri, RESTConstants.PostGetPollState, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
