/*
 * Reads and changes clubcard data: the enabled flag, level info, the user's card, special
 * discounts, partners, cities and categories, and coupon acceptance. Calls without a body use the
 * one-type PostAsync, and calls with a request use the two-type PostAsync. Both overloads retry
 * thrown errors every 10 seconds with no limit, so a returned task may not finish while the server
 * stays unreachable.
 */
using Common.Enumerators.Galbeno;
using Common.Models.Requests;
using Common.ViewModels.Clubcard;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels.Clubcard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    [Preserve(AllMembers = true)]
    public class ClubcardRESTService : IClubcardRESTService
    {
        public readonly IRestService restService;

        public ClubcardRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// A non-success status returns false at once, which is the same value as a server answer
        /// of false.
        /// </summary>
        public async Task<bool> IsClubcardEnabledAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<bool>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardIsEnabledRoute, cancellationTokenSource);
        }

        public async Task<bool> EnableClubcardStateAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<bool>(ConstantsSystem.serverRESTUri, RESTConstants.SetClubcardEnableStateRoute, cancellationTokenSource);
        }

        /// <summary>
        /// Json.NET converts the JSON object keys into CardLevel values when building the
        /// dictionary.
        /// </summary>
        public async Task<Dictionary<CardLevel, ClubcardLevelViewModel>> GetLevelInfoByLevelAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<Dictionary<CardLevel, ClubcardLevelViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardLevelsRoute, cancellationTokenSource);
        }

        public async Task<ClubcardCardViewModel> GetCardAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<ClubcardCardViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardCardRoute, cancellationTokenSource);
        }

        public async Task<ObservableCollection<ClubcardCardSpecialDiscountViewModel>> GetSpecialDiscountsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The named argument leaves isEncrypted false and password null, so the request goes
            // as plain JSON. A failed status returns null without a retry.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<ClubcardCardSpecialDiscountViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardSpecialDiscountsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        public async Task<ObservableCollection<ClubcardPartnerViewModel>> GetPartnersAsync(ClubcardPartnerRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<ClubcardPartnerRequest, ObservableCollection<ClubcardPartnerViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardPartnersRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        public async Task<ObservableCollection<string>> GetCitiesAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            // A failed status returns null at once; only thrown errors are retried.
            return await restService.PostAsync<ObservableCollection<string>>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardCitiesRoute, cancellationTokenSource);
        }

        public async Task<ObservableCollection<string>> GetCategoriesAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<ObservableCollection<string>>(ConstantsSystem.serverRESTUri, RESTConstants.GetClubcardCategoriesRoute, cancellationTokenSource);
        }

        /// <summary>
        /// TResult is object, so a failed status throws inside the attempt. The call is then
        /// retried every 10 seconds until the coupon is accepted or the source is cancelled.
        /// </summary>
        public async Task<object> AcceptCouponAsync(AcceptCouponRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<AcceptCouponRequest, object>(ConstantsSystem.serverRESTUri, RESTConstants.AcceptCouponRoute, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
