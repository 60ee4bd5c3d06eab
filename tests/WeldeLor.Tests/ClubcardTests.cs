/*
 * Checks the clubcard tab against the demo user kept in the server's ApiServer.Store: the level
 * and progress worked out from listening time, accepting special discounts as coupons, paging and
 * filtering partners, and how the card follows logging in and out. Demo resets that user under the
 * store's Gate, so each test sets its own listening time with no coupons and the clubcard off.
 * Open taps the tab and waits for the page view model's Loader to finish. Each log-in or log-out
 * starts a fresh load, which Reloaded waits for. Both tests log out in finally, so a failure still
 * leaves the shared app logged out.
 */
using System.Linq;
using Common.Constants;
using Common.Enumerators.Clubcard;
using Common.Enumerators.Galbeno;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Clubcard;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.Clubcard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The clubcard tab: the card, its level, special discounts and partners.</summary>
    [Collection("app")]
    public class ClubcardTests
    {
        readonly Station station;

        public ClubcardTests(Station station) => this.station = station;

        /// <summary>The demo user on the server, with this listening time, no coupons and the clubcard not yet enabled.</summary>
        ApiServer.User Demo(int listeningSeconds)
        {
            // Listening time is given in seconds, for example 72000 s is 1200 minutes.
            var store = station.Server.Services.GetService<ApiServer.Store>();
            lock (store.Gate)
            {
                var user = store.UserByEmail("demo@example.com");
                user.ListeningSeconds = listeningSeconds;
                // With no coupons on record, every discount the level allows shows as Available
                // again.
                user.Coupons.Clear();
                // Starting with the clubcard off lets the test see that loading the card switches
                // it on in the server's user.
                user.ClubcardEnabled = false;
                return user;
            }
        }

        /// <summary>A tap on the clubcard tab; returns its page and view model once loaded.</summary>
        static (ClubcardPage Page, ClubcardPageViewModel Vm) Open(StartPageViewModel start)
        {
            Station.OpenTab(start, ENavigationPage.Clubcard);
            Station.OnMain(() => 0);
            var page = Station.Find<ClubcardPage>(Station.Shown(Application.Current));
            Assert.NotNull(page);
            var vm = (ClubcardPageViewModel)page.BindingContext;
            // The wait needs both a finished task and a result, because a completed load can still
            // leave Result null.
            Station.WaitFor(() => vm.Loader.LoadingTask.IsCompleted && vm.Loader.Result != null, "the clubcard");
            return (page, vm);
        }

        /// <summary>
        /// The partner names in list order, which the assertions compare as whole sequences.
        /// </summary>
        static string[] Names(ClubcardLoaderViewModel card) => card.PartnerItems.Select(p => p.Name).ToArray();

        [Fact]
        public void AMemberGetsACardByListeningTimeAcceptsDiscountsAndBrowsesPartners()
        {
            var user = Demo(72000);
            var start = station.StartOnStartPage();
            Station.LogIn();
            try
            {
                var (page, vm) = Open(start);
                var card = vm.Loader.Result;
                Assert.True(card.IsClubcardProgramEnabled);
                Assert.True(user.ClubcardEnabled);
                Assert.True(card.IsCardAvailable);
                Assert.Equal(user.CardCode, card.Code);
                // 1200 minutes: Classic (from 600) on the way to Extra (3000).
                Assert.Equal(CardLevel.Classic, card.CardLevel);
                Assert.Equal(Color.FromHex("#1976D2"), card.CardColor);
                // Progress runs between the current and the next threshold: (1200 − 600) / (3000 −
                // 600) = 600 / 2400 = 0.25.
                Assert.Equal(0.25f, card.CardProgress);
                // A Classic card expires after 60 here and an Extra card after 90 in the other
                // test.
                Assert.Equal(60, card.CardExpiration);
                // Program.Describe renders the page's text, which must include the card code.
                Assert.Contains(user.CardCode, Program.Describe(page));

                Assert.Equal(new[] { "Free coffee" }, card.FeaturedSpecialDiscounts.Select(d => d.Name));
                Assert.Equal(new[] { "Book voucher", "Free gym week" }, card.GeneralSpecialDiscounts.Select(d => d.Name));
                Assert.All(card.SpecialDiscounts, d => Assert.Equal(SpecialDiscountStatus.Available, d.Status));
                var sheet = page.FindByName<BottomSheet>("specialDiscountBottomSheet");
                var accept = page.FindByName<SfButton>("acceptButton");
                // Each discount comes with the code the server is expected to return: the book
                // voucher its own code, the gym week the card code, and the coffee no code.
                foreach (var (name, code) in new[] { ("Book voucher", "BOOK10"), ("Free gym week", user.CardCode), ("Free coffee", null) })
                {
                    var discount = card.SpecialDiscounts.Single(d => d.Name == name);
                    // A tap on the discount's row in the list, through the list's tap behaviour; the featured
                    // one stands in the rotator above it.
                    if (card.GeneralSpecialDiscounts.Contains(discount))
                        Station.OnMain(() => { page.FindByName<SfListView>("specialDiscounts").TapItem(discount); return 0; });
                    else
                        Station.Execute(vm.SpecialDiscountSelectedCommand, discount);
                    // The sheet has opened on this discount once its accept button offers the
                    // coupon.
                    Station.WaitFor(() => sheet.IsOpen && accept.Text == Language.Current.ClubcardAcceptCoupon, "the discount's sheet");
                    Station.OnMain(() => { accept.SendClicked(); return 0; });
                    // Accepting marks the discount as in use, and the button then shows the in-use
                    // text and is disabled.
                    Station.WaitFor(() => discount.Status == SpecialDiscountStatus.AlreadyInUse, "the accepted " + name);
                    Station.WaitFor(() => accept.Text == Language.Current.ClubcardAlreadyInUse && !accept.IsEnabled, "the used coupon's button");
                    Assert.Equal(code, discount.Code);
                    // The server records the coupon under the discount's id with the same code,
                    // null included.
                    lock (station.Server.Services.GetService<ApiServer.Store>().Gate)
                        Assert.Equal(code, user.Coupons[discount.Id]);
                    Station.Execute(vm.CopyCouponCodeCommand, discount);
                    // A coupon that sends no code copies nothing: the clipboard keeps the last code.
                    Station.WaitFor(() => Clipboard.GetTextAsync().Result == (code ?? user.CardCode), "the copied code");
                }

                // The first page holds five partners in alphabetical order.
                Assert.Equal(new[] { "Book Nook", "Corner Cafe", "Fit Gym", "Pizza Place", "Record Store" }, Names(card));
                var partners = page.FindByName<SfListView>("partners");
                // The second LoadMore brings one more partner, and the third finds none and
                // switches loading more off.
                Station.OnMain(() => { partners.LoadMore(); return 0; });
                Station.WaitFor(() => card.PartnerItems.Count == 6 && !partners.IsBusy, "the second page of partners");
                Assert.Equal("Tea House", card.PartnerItems.Last().Name);
                Station.OnMain(() => { partners.LoadMore(); return 0; });
                Station.WaitFor(() => partners.LoadMoreOption == LoadMoreOption.None, "the end of the partners");
                Assert.Equal(6, card.PartnerItems.Count);

                Assert.Equal(new[] { "Budapest", "Debrecen", "Szeged", "Wien" }, card.PartnerCities);
                Station.OnMain(() => page.FindByName<SfComboBox>("cityComboBox").SelectedItem = "Budapest");
                // The city and category filters combine: three partners in Budapest, one of them a
                // shop.
                Station.WaitFor(() => Names(card).SequenceEqual(new[] { "Corner Cafe", "Fit Gym", "Record Store" }), "the partners in Budapest");
                Station.OnMain(() => page.FindByName<SfComboBox>("categoryComboBox").SelectedItem = "Shop");
                Station.WaitFor(() => Names(card).SequenceEqual(new[] { "Record Store" }), "the shops in Budapest");
                // Clearing the city keeps the category filter, which leaves the two shops.
                Station.OnMain(() => page.FindByName<SfComboBox>("cityComboBox").SelectedItem = null);
                Station.WaitFor(() => Names(card).SequenceEqual(new[] { "Book Nook", "Record Store" }), "the shops");
                Station.OnMain(() => page.FindByName<SfComboBox>("categoryComboBox").SelectedItem = null);
                // With both filters cleared the list holds five again, not six, so a filter change
                // reloads from the first page.
                Station.WaitFor(() => card.PartnerItems.Count == 5, "all partners again");

                var recordStore = card.PartnerItems.Single(p => p.Name == "Record Store");
                Station.Execute(vm.PartnerSelectedCommand, recordStore);
                // The partner's sheet opens with that partner selected, and the page text then
                // shows its address.
                Station.WaitFor(() => page.FindByName<BottomSheet>("partnerBottomSheet").IsOpen && card.SelectedPartner == recordStore, "the partner's sheet");
                Assert.Contains("1072 Budapest, Sample lane 5.", Program.Describe(page));
            }
            finally
            {
                Station.LogOut();
            }
        }

        /// <summary>The result of the load that a log in or out has just started.</summary>
        static ClubcardLoaderViewModel Reloaded(ClubcardPageViewModel vm)
        {
            Station.WaitFor(() => vm.Loader.LoadingTask.IsCompleted && vm.Loader.Result != null, "the clubcard reloaded");
            return vm.Loader.Result;
        }

        /// <summary>
        /// A guest still sees the discounts, all disabled, and the first page of five partners, but
        /// has no card, no code and the Basic level.
        /// </summary>
        static void AssertGuest(ClubcardLoaderViewModel card)
        {
            Assert.False(card.IsClubcardProgramEnabled);
            Assert.False(card.IsCardAvailable);
            Assert.Null(card.Code);
            Assert.Equal(CardLevel.Basic, card.CardLevel);
            Assert.All(card.SpecialDiscounts, d => Assert.Equal(SpecialDiscountStatus.Disabled, d.Status));
            Assert.Equal(5, card.PartnerItems.Count);
        }

        [Fact]
        public void TheCardFollowsLogInAndOutReachesALevelAtItsThresholdIsFullAtTheTopAndAGuestsTapAsksToLogIn()
        {
            var start = station.StartOnStartPage();
            var (page, vm) = Open(start);
            AssertGuest(vm.Loader.Result);

            // 3600 s is 60 minutes, which the test treats as the Light threshold, so the progress
            // towards the next level is 0.
            Demo(3600);
            Station.LogIn();
            try
            {
                // The reload that the log-in starts asks with the new token: the clubcard is enabled.
                var card = Reloaded(vm);
                Assert.True(card.IsClubcardProgramEnabled);
                Assert.True(card.IsCardAvailable);
                Assert.Equal(CardLevel.Light, card.CardLevel);
                Assert.Equal(0f, card.CardProgress);
                // The third discount, the gym week, needs the Classic level, which 60 minutes does
                // not reach.
                Assert.Equal(new[] { SpecialDiscountStatus.Available, SpecialDiscountStatus.Available, SpecialDiscountStatus.NotAvailable },
                    card.SpecialDiscounts.Select(d => d.Status));
                // A discount above the card's level can't be accepted: its button tells from which level.
                var gym = card.SpecialDiscounts.Single(d => d.Name == "Free gym week");
                Station.Execute(vm.SpecialDiscountSelectedCommand, gym);
                var accept = page.FindByName<SfButton>("acceptButton");
                // The button text is the template with {0} replaced by the required level's name.
                Station.WaitFor(() => accept.Text == Language.Current.ClubcardNotAvailableYet.Replace("{0}", "Classic") && !accept.IsEnabled, "the gym's button");
                // Clicking the disabled button changes nothing: the discount stays NotAvailable.
                Station.OnMain(() => { accept.SendClicked(); return 0; });
                Station.OnMain(() => 0);
                Assert.Equal(SpecialDiscountStatus.NotAvailable, gym.Status);

                Station.LogOut();
                // The reload after log-out is awaited before the listening time is changed, so the
                // next log-in's load sees 200000 s.
                Reloaded(vm);
                // 200000 s is about 3333 minutes, above Extra's 3000.
                Demo(200000);
                Station.LogIn();
                card = Reloaded(vm);
                // No level above Extra is reached by listening: the card is full.
                Assert.Equal(CardLevel.Extra, card.CardLevel);
                Assert.Equal(1f, card.CardProgress);
                // With no level above, the time needed for the next level equals the time already
                // listened.
                Assert.Equal(card.ListeningTime, card.ListeningTimeToAchieveNextLevel);
                Assert.Equal(90, card.CardExpiration);
            }
            finally
            {
                Station.LogOut();
            }

            // The reload that the log-out starts asks without the old token: no card is left.
            AssertGuest(Reloaded(vm));
            // A guest's tap on the card opens the authentication page.
            Station.Execute(vm.CardSelectedCommand);
            Station.WaitFor(() => Station.Shown(Application.Current) is AuthenticationPage, "the login page");
        }
    }
}
