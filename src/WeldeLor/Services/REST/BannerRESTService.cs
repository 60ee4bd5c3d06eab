/*
 * Fetches scheduled banners and reports banner actions, each in a single attempt with an
 * unencrypted JSON body. The cancellation source is checked only before sending, and a cancelled
 * source gives a default result.
 */
using Common.Models.Requests;
using Common.ViewModels.Banner;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    [Preserve(AllMembers = true)]
    public class BannerRESTService : Interfaces.Services.REST.IBannerRESTService
    {
        public readonly IRestService restService;

        public BannerRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// TResult is object, so a non-success status makes EnsureSuccessStatusCode throw, and the
        /// caller receives the wrapped "Request was not successful" exception.
        /// </summary>
        public Task SetBannerActionAsync(BannerActionRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return restService.PostWithoutRetryAsync<BannerActionRequest, object>(ConstantsSystem.serverRESTUri, RESTConstants.SetBannerAction, request, false, null, cancellationTokenSource);
        }

        /// <summary>
        /// Unlike the action call, a non-success status here returns null instead of throwing.
        /// </summary>
        public Task<List<BannerScheduleViewModel>> GetBannersAsync(BannersRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return restService.PostWithoutRetryAsync<BannersRequest, List<BannerScheduleViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetBanners, request, false, null, cancellationTokenSource);
        }
    }
}
