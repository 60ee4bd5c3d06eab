using Common.Models.Requests;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Threading;
using System.Threading.Tasks;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// This uses FFImageLoading's Preserve attribute, where the sibling services use the one from
    /// Xamarin.Forms.Internals.
    /// </summary>
    [FFImageLoading.Preserve(AllMembers = true)]
    public class ListeningStatisticsRESTService : IListeningStatistcsRESTService
    {
        public readonly IRestService restService;

        public ListeningStatisticsRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Gets the total amount of listening time for the current user, in seconds.
        /// </summary>
        /// <returns>The total amount of listening time for the current user, in seconds.</returns>
        public async Task<int> GetListeningTimeAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            // This is a POST with no body, and the reply is read as a plain int of seconds.
            return await restService.PostAsync<int>(ConstantsSystem.serverRESTUri, RESTConstants.GetListeningStatisticsRoute, cancellationTokenSource);
        }

        /// <summary>
        /// Updates the listening statistic for the current user.
        /// </summary>
        /// <returns>The server response.</returns>
        public async Task<dynamic> UpdateListeningStatisticAsync(UpdateListeningStatisticRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This passes false and null positionally for the two options between the body and the
            // token. The promotion registration sets them to true and a password.
            return await restService.PostAsync<UpdateListeningStatisticRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.UpdateListeningStatisticRoute, request, false, null, cancellationTokenSource);
        }
    }
}
