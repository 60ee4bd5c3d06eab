/*
 * Contract of the Clubcard REST calls. It covers a state check and switch, the card itself, level
 * data keyed by CardLevel, paged or filtered lists returned as ObservableCollection for binding,
 * and coupon acceptance. Every method takes an optional CancellationTokenSource as its last
 * parameter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.Galbeno;
using Common.Models.Requests;
using Common.ViewModels.Clubcard;
using WeldeLor.ViewModels.Clubcard;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Clubcard calls: the card and its levels, special discounts, partners and coupons.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IClubcardRESTService
    {
        Task<bool> IsClubcardEnabledAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<bool> EnableClubcardStateAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<Dictionary<CardLevel, ClubcardLevelViewModel>> GetLevelInfoByLevelAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<ClubcardCardViewModel> GetCardAsync(CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// Paged by a LazyLoadingRequest, while partners take their own ClubcardPartnerRequest and
        /// the city and category lists take no request at all.
        /// </summary>
        Task<ObservableCollection<ClubcardCardSpecialDiscountViewModel>> GetSpecialDiscountsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<ClubcardPartnerViewModel>> GetPartnersAsync(ClubcardPartnerRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<string>> GetCitiesAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<string>> GetCategoriesAsync(CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// The result is typed only as object, so a caller must cast it or ignore it.
        /// </summary>
        Task<object> AcceptCouponAsync(AcceptCouponRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
