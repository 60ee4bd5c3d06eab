using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.Promotions;
using Common.Models.Promotion;
using Common.ViewModels.Marketing;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Promotion calls: the current promotion and the (encrypted) registration for it.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPromotionRESTService
    {
        Task<EPromotionRegistrationStatus> RegisterAsync(PromotionRegistrationViewModel request, CancellationTokenSource cancellationTokenSource = null);

        Task<PromotionModel> GetPromotion(CancellationTokenSource cancellationTokenSource = null);
    }
}
