using System;
using Common.Enumerators.Banners;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Reports the banner layout size that the screen width gives.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IDisplayService
    {
        Action<BannerLayoutSize>? LayoutChanged { get; set; }

        void NotifyLayoutSize();
    }
}
