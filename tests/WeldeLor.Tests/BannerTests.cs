/*
 * Checks banners against the schedule and action counters in the test server's ApiServer.Store:
 * which banner each position shows, that showing and clicking one are counted on the server, and
 * what the options menu and a special link do. Counters are read under the store's Gate lock by
 * banner id and action, where the assertions treat action 0 as shown and 1 as clicked. Clicks are
 * sent to the image buttons, the launcher's console line is captured, and the action sheet is
 * answered through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.ViewModels.Banner;
using WeldeLor.Views.Banner;
using WeldeLor.Views.General;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The banners of each position, their clicks and their options menu.</summary>
    [Collection("app")]
    public class BannerTests
    {
        readonly Station station;

        public BannerTests(Station station) => this.station = station;

        /// <summary>
        /// The store comes from the service provider of the server that the fixture hosts.
        /// </summary>
        ApiServer.Store Store => (ApiServer.Store)station.Server.Services.GetService(typeof(ApiServer.Store));

        /// <summary>
        /// GetValueOrDefault gives 0 for a pair never recorded, such as (6, 0) for the banner whose
        /// schedule has ended.
        /// </summary>
        int Actions(int id, int action) { lock (Store.Gate) return Store.BannerActions.GetValueOrDefault((id, action)); }

        static T Shown<T>(Element page) where T : View
        {
            T view = null;
            // The assignment inside the condition keeps the last view found; the wait ends only
            // once that view exists, its view model has an asset and it is visible.
            Station.WaitFor(() => (view = Station.Find<T>(page)) != null && ((BannerBaseViewModel)view.BindingContext).BannerAsset != null && view.IsVisible, typeof(T).Name);
            return view;
        }

        [Fact]
        public void EachPositionShowsItsScheduledBannerAndAClickOpensItsTargetAndIsCounted()
        {
            var start = station.StartOnStartPage();
            Station.OpenTab(start, ENavigationPage.Channels);
            var page = Station.Shown(Application.Current);
            var sticky = Shown<BannerSticky>(page);
            Assert.Equal("https://img.example.com/banners/sticky.png", ((BannerStickyViewModel)sticky.BindingContext).BannerAsset.ImageUrl);
            // Banner 6 at the same position ended in 2025: banner 3 is shown.
            var underRadio = (BannerMainPageUnderRadioViewModel)Shown<BannerMainPageUnderRadio>(page).BindingContext;
            Assert.Equal(3, underRadio.Banner.Id);
            Assert.Equal("https://img.example.com/banners/radio.png", underRadio.BannerAsset.ImageUrl);
            // Banners 1 and 3 were reported as shown, and the ended banner 6 never was.
            Assert.True(Actions(1, 0) > 0 && Actions(3, 0) > 0 && Actions(6, 0) == 0);

            Station.OpenTab(start, ENavigationPage.News);
            Station.WaitFor(() => start.NewsPageViewModel.LatestStories?.Count > 0, "the news");
            // Selecting the first story opens its post, whose page holds the news slider banner.
            Station.Execute(start.NewsPageViewModel.ItemSelectedCommand, start.NewsPageViewModel.LatestStories[0]);
            Station.WaitFor(() => NewsTests.PageOf<PostContentPage>(page, start.NewsContentPageViewModel) != null, "a post");
            var slider = (BannerNewsSliderViewModel)Shown<BannerNewsSlider>(NewsTests.PageOf<PostContentPage>(page, start.NewsContentPageViewModel)).BindingContext;
            Assert.Equal(4, slider.Banner.Id);

            // The click count before the click, so the wait below expects exactly one more.
            var clicks = Actions(1, 1);
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is redirected to catch the launcher's line, and it is restored in
            // finally even if the wait times out.
            Console.SetOut(output);
            try
            {
                Station.OnMain(() => { Station.Find<AspectRatioImageButton>(sticky).SendClicked(); return true; });
                Station.WaitFor(() => Actions(1, 1) == clicks + 1, "the click counted");
            }
            finally { Console.SetOut(console); }
            // The click passes the banner's target address to the launcher, which writes this
            // line.
            Assert.Contains("[Launcher] try open https://www.example.com/sticky", output.ToString());
        }

        [Fact]
        public void TheOptionsMenuHidesABannerAndASpecialLinkAsksALoggedOutUserToSignUp()
        {
            Station.LogOut();
            station.StartOnStartPage();
            var page = Station.Shown(Application.Current);
            var sticky = Shown<BannerSticky>(page);
            var vm = (BannerStickyViewModel)sticky.BindingContext;
            // A fresh object serves as the subscriber key, so the Unsubscribe in finally removes
            // only this handler.
            var recipient = new object();
            // Any action sheet the page raises is answered with the Hide option, as if the user
            // chose it.
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.ActionSheetArguments>(recipient, Page.ActionSheetSignalName,
                (_, sheet) => sheet.SetResult(Common.Constants.Language.Current.BannerHide));
            try
            {
                Station.OnMain(() => { Station.Find<BannerOptionsButton>(sticky).SendClicked(); return true; });
                Station.WaitFor(() => vm.IsClosed && vm.Banner == null && !sticky.IsVisible, "the banner hidden");
            }
            finally { MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.ActionSheetArguments>(recipient, Page.ActionSheetSignalName); }

            try
            {
                // A banner whose target holds {UserId} and {BannerId} placeholders, which the view
                // model reports as a special link.
                Station.OnMain(() => vm.Banner = new Common.ViewModels.Banner.BannerScheduleViewModel
                {
                    Id = 1, Content = new Common.ViewModels.Banner.BannerContentViewModel { TargetUrl = "https://www.example.com/join?user={UserId}&banner={BannerId}", Assets = new List<Common.ViewModels.Banner.BannerContentAssetViewModel>() },
                });
                Assert.True(vm.IsSpecialLink);
                Station.OnMain(() => { Station.Find<AspectRatioImageButton>(sticky).SendClicked(); return true; });
                // A logged-out user is sent to the promotion sign-up page, which the test
                // recognises by its type name.
                Station.WaitFor(() => Station.Shown(Application.Current).GetType().Name == "OnBoardingPromotionPage", "the promotion sign-up");
            }
            finally { vm.LoadBannerAsync().GetAwaiter().GetResult(); }
        }
    }
}
