/*
 * Drives the running app through the shared Station fixture and its in-process API server to check
 * promotions. The checks cover the marketing tab opening the running promotion's post,
 * registration through the popup, the marketing home when no promotion runs, registration from the
 * news tab, refused registrations, and a special-link banner sending a logged-out user to sign up.
 * Register is the common path: it listens for alerts, runs the post's command, fills the popup the
 * way a user would, and returns the alert's text. Tests that change shared state restore it in
 * finally blocks, because every test in the "app" collection uses the same app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.Promotion;
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Authentication;
using WeldeLor.ViewModels.General;
using WeldeLor.ViewModels.OnBoarding;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.General;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.Marketing;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The marketing tab's promotion, its registration popup and the onboarding promotion slide.</summary>
    [Collection("app")]
    public class PromotionTests
    {
        readonly Station station;

        public PromotionTests(Station station) => this.station = station;

        /// <summary>
        /// Resolved from the server's service container; it holds what the server received, so
        /// tests can read PromotionRegistrations after a registration is sent.
        /// </summary>
        ApiServer.Store Store => (ApiServer.Store)station.Server.Services.GetService(typeof(ApiServer.Store));

        /// <summary>The marketing tab opened on the running promotion's post.</summary>
        (Page Start, PostContentViewModel Content) OpenMarketing()
        {
            var start = station.StartOnStartPage();
            // The marketing tab lands on the promotion's post only while LatestMarketingContentId
            // is set, so the test waits for it before opening the tab.
            Station.WaitFor(() => start.RadiosPageViewModel?.LatestMarketingContentId != null, "the running promotion");
            Station.OpenTab(start, ENavigationPage.Marketing);
            var page = Station.Shown(Application.Current);
            // Program.Describe gives the page's text, and the wait lasts until the promotion
            // post's body appears in it.
            Station.WaitFor(() => Program.Describe(page).Contains("Register and win two tickets."), "the promotion's post");
            return (page, start.MarketingContentPageViewModel);
        }

        /// <summary>Fills the popup as the user does and taps Next if it is enabled; returns the alert's message.</summary>
        static string Register(PostContentViewModel content, string lastName, string firstName, string email, Func<bool> sent)
        {
            var alerts = new List<string>();
            // A fresh object is the subscription key, so the finally block removes only this
            // call's listener and later calls do not collect earlier alerts.
            var listener = new object();
            // The list is read and written under a lock because the alert handler adds to it while
            // WaitFor polls it from the test thread.
            MessagingCenter.Subscribe<Page, AlertArguments>(listener, Page.AlertSignalName, (_, a) => { lock (alerts) alerts.Add(a.Message); });
            try
            {
                Station.Execute(content.IWannaPlayCommand);
                // The popup opened by the command is taken as the last entry in the open-popup
                // list.
                var popup = (PromotionRegistrationPopup)PopupExtensions.OpenPopups.Last();
                var next = Station.OnMain(() =>
                {
                    var entries = new List<Entry>();
                    var buttons = new List<Button>();
                    // Walks the logical tree depth-first and gathers entries and buttons in tree
                    // order; the lines below take the first three entries as last name, first name
                    // and email, and the last button as Next.
                    void Walk(Element e) { if (e is Entry x) entries.Add(x); if (e is Button b) buttons.Add(b); foreach (var c in ((IElementController)e).LogicalChildren) Walk(c); }
                    Walk(popup);
                    entries[0].Text = lastName; entries[1].Text = firstName; entries[2].Text = email;
                    Station.Find<CheckBox>(popup).IsChecked = true;
                    buttons.Last().SendClicked();
                    // The click is sent even when Next is disabled, and IsEnabled is then read
                    // back, so a false value means the popup's validators blocked the entry.
                    return buttons.Last().IsEnabled;
                });
                // A blocked Next raises no alert, so the method returns null at once instead of
                // waiting.
                if (!next) return null;
                Station.WaitFor(() => { lock (alerts) return alerts.Count > 0; }, "the registration's answer");
                // sent is checked only after the server's answer has come, so a caller can compare
                // the store's count at that point.
                Assert.True(sent());
                return alerts[0];
            }
            finally { MessagingCenter.Unsubscribe<Page, AlertArguments>(listener, Page.AlertSignalName); }
        }

        [Fact]
        public void ThePromotionIsShownOnTheMarketingTabAndARegistrationIsSentEncryptedAndAccepted()
        {
            var (_, content) = OpenMarketing();
            // Eight hex characters of a new Guid make each run's address unique, so an address
            // stored by an earlier run cannot trigger the already-registered answer.
            var email = "jb" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            var message = Register(content, "Bodnar", "Jakab", email, () => true);
            Assert.Equal(Common.Constants.Language.Current.MarketingPromotionInfoRegistered, message);
            // Single also proves that exactly one registration carries this address.
            var registration = Store.PromotionRegistrations.Single(r => ApiServer.J.S(r, "EmailAddress") == email);
            // The stored name puts the first name first: last name "Bodnar" and first name "Jakab"
            // arrive as "Jakab Bodnar".
            Assert.Equal((Guid.Parse("60000000-0000-0000-0000-000000000001"), "Jakab Bodnar"), (ApiServer.J.G(registration, "PromotionId"), ApiServer.J.S(registration, "Name")));
        }

        [Fact]
        public void WithNoRunningPromotionTheMarketingTabListsPostsUnderItsHeadersAndOpensThemInItsContentPage()
        {
            var start = station.StartOnStartPage();
            var radios = (RadiosPageViewModel)start.RadiosPageViewModel;
            Station.WaitFor(() => radios.LatestMarketingContentId != null, "the running promotion");
            var running = radios.LatestMarketingContentId;
            // No promotion runs: the marketing tab opens on its home (its last page is left as a new start leaves it).
            Station.OnMain(() => { radios.LatestMarketingContentId = null; start.SelectedMarketingSubPage = EMarketingSubPage.Main; return 0; });
            try
            {
                Station.OpenTab(start, ENavigationPage.Marketing);
                var marketing = start.MarketingPageViewModel;
                Station.WaitFor(() => marketing?.LatestStories?.Count > 0 && marketing.FirstRowCategories?.Count > 0, "the marketing home");
                var text = Station.OnMain(() => Program.Describe(NewsTests.PageOf<PostPage>(Station.Shown(Application.Current), marketing)));
                Assert.All(new[] { Common.Constants.Language.Current.MarketingFeatured, Common.Constants.Language.Current.MarketingCategories, "Local", "Tour dates announced" }, t => Assert.Contains(t, text));
                NewsTests.TapFeatured(marketing, "A new album is out");
                Station.WaitFor(() => start.MarketingContentPageViewModel?.Name == "A new album is out", "the post");
                Assert.Equal((ENavigationPage.Marketing, EMarketingSubPage.Content), (start.SelectedNavigationPage, start.SelectedMarketingSubPage));
                Station.Execute(start.BackButtonCommand);
                // Going back from a post clears the marketing content view model.
                Assert.Null(start.MarketingContentPageViewModel);
                // A category tapped on the marketing home is listed on the marketing tab.
                Station.OnMain(() => { Station.Find<Syncfusion.ListView.XForms.SfListView>(NewsTests.PageOf<PostPage>(Station.Shown(Application.Current), marketing)).TapItem(marketing.FirstRowCategories.Single(c => c.Name == "Local")); return 0; });
                Station.WaitFor(() => start.MarketingListByCategoryPageViewModel?.RelatedStories?.Count > 0, "the category");
                Assert.Equal((ENavigationPage.Marketing, EMarketingSubPage.ByCategories), (start.SelectedNavigationPage, start.SelectedMarketingSubPage));
                Station.WaitFor(() => NewsTests.PageOf<PostListByCategoryPage>(Station.Shown(Application.Current), start.MarketingListByCategoryPageViewModel) is PostListByCategoryPage page
                    && Program.Describe(page).Contains("City festival this weekend"), "the category's posts shown");
                Station.Execute(start.BackButtonCommand);
            }
            finally { Station.OnMain(() => radios.LatestMarketingContentId = running); }
        }

        [Fact]
        public void ARegistrationFromThePromotionPostOnTheNewsTabIsSent()
        {
            var start = station.StartOnStartPage();
            // The marketing tab has opened no content (as on a new start).
            Station.OnMain(() => start.MarketingContentPageViewModel = null);
            Station.OpenTab(start, ENavigationPage.News);
            NewsTests.TapFeatured(start.NewsPageViewModel, "Win concert tickets");
            // IsPromotion marks the news post as the promotion, so its popup sends a registration
            // for the same promotion id checked below.
            Station.WaitFor(() => start.NewsContentPageViewModel?.Name == "Win concert tickets" && start.NewsContentPageViewModel.IsPromotion, "the promotion's post");
            var email = "jb" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            Assert.Equal(Common.Constants.Language.Current.MarketingPromotionInfoRegistered, Register(start.NewsContentPageViewModel, "Bodnar", "Jakab", email, () => true));
            Assert.Equal(Guid.Parse("60000000-0000-0000-0000-000000000001"), ApiServer.J.G(Store.PromotionRegistrations.Single(r => ApiServer.J.S(r, "EmailAddress") == email), "PromotionId"));
            Station.Execute(start.BackButtonCommand);
        }

        [Fact]
        public void InvalidRepeatedOrWronglyEncryptedRegistrationsAreRefused()
        {
            var language = Common.Constants.Language.Current;
            var (_, content) = OpenMarketing();
            var email = "jb" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            int Count() => Store.PromotionRegistrations.Count;
            var before = Count();
            // The popup's validators keep Next disabled for a bad address.
            Assert.Null(Register(content, "Bodnar", "Jakab", "jakab.example.com", () => true));
            Assert.Equal(language.MarketingPromotionInfoRegistered, Register(content, "Bodnar", "Jakab", email, () => Count() == before + 1));
            // Repeating the same address gives the already-registered message, and the count stays
            // at before + 1.
            Assert.Equal(language.MarketingPromotionErrorAlreadyRegistered, Register(content, "Bodnar", "Jakab", email, () => Count() == before + 1));
            var password = ConstantsSystem.promotionPassword;
            // Registrations built with a different promotion password must be refused; the address
            // gets an "x" prefix so the refusal cannot come from a repeat, and StartsWith allows
            // text that follows the error message.
            ConstantsSystem.promotionPassword = "another password";
            try
            {
                Assert.StartsWith(language.MarketingPromotionErrorUnknown, Register(content, "Bodnar", "Jakab", "x" + email, () => Count() == before + 1));
            }
            finally { ConstantsSystem.promotionPassword = password; }
        }

        [Fact]
        public void TheOnboardingPromotionSlideOfASpecialLinkLeadsALoggedOutUserToSignUp()
        {
            Station.LogOut();
            var start = station.StartOnStartPage();
            Station.WaitFor(() => start.RadiosPageViewModel?.LatestMarketingContentId != null, "the radios page");
            var promotions = ViewModelLocator.ResolveService<IPromotionService>();
            // A banner with SpecialLink set and a {UserId} placeholder in its mobile link is
            // pushed on the main thread in place of the server's banner.
            Station.OnMain(() => { promotions.OnBannerChanged(new PromotionModel { Id = Guid.NewGuid(), SpecialLink = true, LinkMobile = station.Url + "/x?{UserId}" }); return true; });
            try
            {
                Station.Execute(((WeldeLor.ViewModels.Radios.RadiosPageViewModel)start.RadiosPageViewModel).LatestBannerMediaClickCommand);
                Station.WaitFor(() => Station.Shown(Application.Current).GetType().Name == "OnBoardingPromotionPage", "the promotion slide");
                var slide = (OnBoardingViewModel)Station.Shown(Application.Current).BindingContext;
                Station.Execute(slide.RegisterCommand);
                // Index 0 of the authentication page is the registration form that the slide's
                // command should open.
                Station.WaitFor(() => Station.Shown(Application.Current) is AuthenticationPage page && ((AuthenticationViewModel)page.BindingContext).SelectedPageIndex == 0, "the registration form");
                Assert.NotNull(Station.Find<RegistrationPage>(Station.Shown(Application.Current)).BindingContext as RegistrationPageViewModel);
            }
            finally { Station.OnMain(() => { promotions.OnBannerChanged(null); return true; }); }
        }
    }
}
