using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Requests;
using Common.ViewModels.Banner;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Banner calls: the scheduled banners and the report of a view or a click.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IBannerRESTService
    {
        Task SetBannerActionAsync(BannerActionRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<List<BannerScheduleViewModel>> GetBannersAsync(BannersRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
