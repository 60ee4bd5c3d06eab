using System;
using System.Threading.Tasks;
using Common.Enumerators.Banners;
using Common.ViewModels.Banner;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The banners of each position, refreshed from the server; a changed position is reported
    /// through OnBannerChanged.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IBannerService
    {
        Action<BannerPosition>? OnBannerChanged { get; set; }

        Task<BannerScheduleViewModel?> GetBannerByPositionAsync(BannerPosition position);

        Task MarkBannerAsDisplayedAsync(int bannerId);

        Task MarkBannerAsClickedAsync(int bannerId);
    }
}
