/*
 * Handles promotion calls to the server: fetching the current promotion and registering the user
 * for it. Both go through the injected IRestService's PostAsync against
 * ConstantsSystem.serverRESTUri.
 */
using Common.Enumerators.Promotions;
using Common.Models.Promotion;
using Common.ViewModels.Marketing;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from removing these members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PromotionRESTService : IPromotionRESTService
    {
        /// <summary>
        /// The constructor sets this service, and both methods use it.
        /// </summary>
        public readonly IRestService restService;

        public PromotionRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Registers the user for the current promotion.
        /// </summary>
        /// <returns>The register.</returns>
        public async Task<EPromotionRegistrationStatus> RegisterAsync(PromotionRegistrationViewModel request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This is the only call here that passes the positional flag true and
            // ConstantsSystem.promotionPassword to PostAsync, and the result is deserialized into
            // the EPromotionRegistrationStatus enum.
            return await restService.PostAsync<PromotionRegistrationViewModel, EPromotionRegistrationStatus>(ConstantsSystem.serverRESTUri, RESTConstants.SetPromotionRegisterRoute, request, true, ConstantsSystem.promotionPassword, cancellationTokenSource);
        }
        public async Task<PromotionModel> GetPromotion(CancellationTokenSource cancellationTokenSource = null)
        {
            // Uses the body-less PostAsync overload, since the current promotion needs no request
            // data.
            return await restService.PostAsync<PromotionModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetPromotion, cancellationTokenSource);
        }
    }
}
