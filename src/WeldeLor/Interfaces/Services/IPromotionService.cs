using System;
using Common.Models.Promotion;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Polls the current promotion and reports each answer through OnBannerChanged.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPromotionService
    {
        Action<PromotionModel> OnBannerChanged { get; set; }
    }
}
