/*
 * Maps the main display's width, in device-independent units, to a BannerLayoutSize and reports it
 * through LayoutChanged. Whenever a page appears, it hooks SizeChanged on the current MainPage, so
 * resizes trigger NotifyLayoutSize; callers can also invoke that method directly.
 */
using System;
using Common.Enumerators.Banners;
using WeldeLor.Interfaces.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public class DisplayService : IDisplayService
    {
        public Action<BannerLayoutSize>? LayoutChanged { get; set; }

        public DisplayService()
        {
            Application.Current.PageAppearing += Current_PageAppearing;
        }

        ~DisplayService()
        {
            if (Application.Current.MainPage != null)
            {
                Application.Current.MainPage.SizeChanged -= MainPage_SizeChanged;
            }
        }

        private void MainPage_SizeChanged(object? sender, EventArgs e)
        {
            NotifyLayoutSize();
        }

        private void Current_PageAppearing(object? sender, Page e)
        {
            // Removing before adding keeps a single subscription per MainPage even though
            // PageAppearing fires for every page, and a replaced MainPage gets hooked on the next
            // appearance.
            Application.Current.MainPage.SizeChanged -= MainPage_SizeChanged;
            Application.Current.MainPage.SizeChanged += MainPage_SizeChanged;
        }

        public void NotifyLayoutSize()
        {
            // The display is read on the main thread, and LayoutChanged is raised there too.
            Device.BeginInvokeOnMainThread(() =>
            {
                var displayInfo     = DeviceDisplay.MainDisplayInfo;
                var width           = displayInfo.Width;
                var height          = displayInfo.Height;
                var density         = displayInfo.Density;
                // Pixels divided by density give device-independent units; for example, 2160 px at
                // density 3 is 720.
                var realWidth       = width   / density;
                var realHeight      = height  / density;
                LayoutChanged?.Invoke(GetLayoutSize(realWidth, realHeight));
            });
        }

        private BannerLayoutSize GetLayoutSize(double width, double height)
        {
            Console.WriteLine($"{width}x{height}");
            Console.WriteLine($"{Application.Current.MainPage.Width}x{Application.Current.MainPage.Height}");
            // Only width decides the size: below 576 is None, 576 to 768 is Small, above 768 to
            // 992 is Medium, above 992 to 1200 is Large, and above 1200 is ExtraLarge. The 720
            // example therefore lands in Small.
            if (width < 576)
            {
                return BannerLayoutSize.None;
            }

            if (width > 1200)
            {
                return BannerLayoutSize.ExtraLarge;
            }

            if (width > 992)
            {
                return BannerLayoutSize.Large;
            }

            if (width > 768)
            {
                return BannerLayoutSize.Medium;
            }

            if (width >= 576)
            {
                return BannerLayoutSize.Small;
            }

            return BannerLayoutSize.None;
        }
    }
}
