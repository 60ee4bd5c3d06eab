/*
 * Backs the clubcard page by building one ClubcardLoaderViewModel through a Sharpnado
 * TaskLoaderNotifier, filled with the program-enabled state, level info, the first page of
 * partners, partner cities and categories, card data and special discounts. Lazily created
 * commands page in more partners or discounts, select items, accept coupons and copy coupon codes,
 * and MessagingCenter broadcasts selections to other listeners. Login and logout events rerun the
 * whole load, and a timer refreshes the card data every 60 seconds, paused while a refresh runs.
 * Loader.Result is the shared state that most methods read and change, and Dispose detaches the
 * auth handlers and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static FFImageLoading.Config.Configuration;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels.Clubcard;
using WeldeLor.Views.Authentication;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Common.Constants;
using Common.ViewModels.Clubcard;
using Common.Models.General;
using Syncfusion.ListView.XForms;
using Common.Enumerators.Galbeno;
using Common.Models.Requests;
using Microsoft.AppCenter.Crashes;
using FFImageLoading;

namespace WeldeLor.ViewModels.Clubcard
{
    [FFImageLoading.Preserve(AllMembers = true)]
    public class ClubcardPageViewModel : ReactiveViewModelBase
    {
        private readonly IClubcardRESTService clubcardRESTService;
        private readonly IListeningStatistcsRESTService listenStatistcsRESTService;
        /// <summary>
        /// Also an event source: its login and logout handlers are attached in the constructor and
        /// detached in Dispose and in the finalizer.
        /// </summary>
        private readonly IAuthorizationService authorizationService;

        /// <summary>
        /// Backing fields for the command properties below, each created on first access and then
        /// reused.
        /// </summary>
        private IAsyncCommand<object> cardSelectedCommand;
        private IAsyncCommand<ClubcardCardSpecialDiscountViewModel> specialDiscountSelectedCommand;
        private IAsyncCommand<object> loadMorePartnersCommand;
        private IAsyncCommand<object> loadMoreSpecialDiscountsCommand;
        private IAsyncCommand<ClubcardCardSpecialDiscountViewModel> acceptCouponCommand;
        private IAsyncCommand<ClubcardCardSpecialDiscountViewModel> copyCouponCodeCommand;
        private IAsyncCommand<ClubcardPartnerViewModel> partnerSelectedCommand;

        /// <summary>
        /// Set to null in Dispose, so the null-conditional calls in the timer callback and its
        /// continuation then do nothing.
        /// </summary>
        private System.Threading.Timer tmrCheckCard;

        /// <summary>
        /// Page size for both partners and special discounts; later pages use the current item
        /// count as the offset, so the second partner request asks for offset 5, size 5.
        /// </summary>
        private readonly int itemsToLoad = 5;
        /// <summary>
        /// Used as both the first delay and the period of the timer, and again when the timer is
        /// re-armed after a refresh.
        /// </summary>
        private readonly int cardCheckIntervalInSeconds = 60;

        /// <summary>
        /// Its Result is the loaded page state; every method checks it for null before use, because
        /// commands or timer ticks can run before the first load has finished.
        /// </summary>
        public Sharpnado.TaskLoaderView.TaskLoaderNotifier<ClubcardLoaderViewModel> Loader { get; }

        /// <summary>
        /// Written by InitializeAsync and by the login and logout handlers.
        /// </summary>
        public bool IsLoggedIn { get; set; } = default;

        public IAsyncCommand<object> CardSelectedCommand => cardSelectedCommand
            ?? (cardSelectedCommand = new AsyncCommand<object>(CardSelectedAsync));

        public IAsyncCommand<object> LoadMorePartnersCommand => loadMorePartnersCommand
            ?? (loadMorePartnersCommand = new AsyncCommand<object>(LoadMorePartnersAsync));

        public IAsyncCommand<ClubcardCardSpecialDiscountViewModel> SpecialDiscountSelectedCommand => specialDiscountSelectedCommand
            ?? (specialDiscountSelectedCommand = new AsyncCommand<ClubcardCardSpecialDiscountViewModel>(SpecialDiscountSelectedAsync));

        public IAsyncCommand<object> LoadMoreSpecialDiscountsCommand => loadMoreSpecialDiscountsCommand
            ?? (loadMoreSpecialDiscountsCommand = new AsyncCommand<object>(LoadMoreSpecialDiscountsAsync));

        public IAsyncCommand<ClubcardPartnerViewModel> PartnerSelectedCommand => partnerSelectedCommand
            ?? (partnerSelectedCommand = new AsyncCommand<ClubcardPartnerViewModel>(PartnerSelectedAsync));

        public IAsyncCommand<ClubcardCardSpecialDiscountViewModel> AcceptCouponCommand => acceptCouponCommand
            ?? (acceptCouponCommand = new AsyncCommand<ClubcardCardSpecialDiscountViewModel>(AcceptCouponAsync));

        public IAsyncCommand<ClubcardCardSpecialDiscountViewModel> CopyCouponCodeCommand => copyCouponCodeCommand
          ?? (copyCouponCodeCommand = new AsyncCommand<ClubcardCardSpecialDiscountViewModel>(CopyCouponCodeAsync));

        /// <summary>
        /// Resolves the services, subscribes to auth events, starts the timer and then starts the
        /// first load. A tick that fires before that load finishes does nothing because
        /// Loader.Result is still null.
        /// </summary>
        public ClubcardPageViewModel()
        {
            this.clubcardRESTService = ViewModelLocator.ResolveService<IClubcardRESTService>();
            this.listenStatistcsRESTService = ViewModelLocator.ResolveService<IListeningStatistcsRESTService>();
            this.authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
            this.authorizationService.OnUserLoggedInAsync += AuthorizationService_OnUserLoggedInAsync;
            this.authorizationService.OnUserLoggedOutAsync += AuthorizationService_OnUserLoggedOutAsync;

            this.tmrCheckCard = new System.Threading.Timer(
                this.tmrCheckCard_Check,
                null,
                TimeSpan.FromSeconds(this.cardCheckIntervalInSeconds),
                TimeSpan.FromSeconds(this.cardCheckIntervalInSeconds));

            this.Loader = new Sharpnado.TaskLoaderView.TaskLoaderNotifier<ClubcardLoaderViewModel>();
            // The loader's argument is ignored; each load builds a new result from
            // InitializeAsync.
            this.Loader.Load(async (_) => await InitializeAsync());
        }

        /// <summary>
        /// Event handlers and the timer are released in Dispose, and again here if Dispose was
        /// not called. The service holds a reference back through the handlers, so this only
        /// happens once both are unreachable.
        /// </summary>
        ~ClubcardPageViewModel()
        {
            this.authorizationService.OnUserLoggedInAsync -= AuthorizationService_OnUserLoggedInAsync;
            this.authorizationService.OnUserLoggedOutAsync -= AuthorizationService_OnUserLoggedOutAsync;
            this.tmrCheckCard?.Dispose();
        }

        /// <summary>
        /// Runs on first load and on every login or logout. Any failure is rethrown as an exception
        /// carrying the localized page-loading message, with the original kept as the inner
        /// exception.
        /// </summary>
        private async Task<ClubcardLoaderViewModel> InitializeAsync()
        {
            try
            {
                MessagingCenter.Send<object>(this, "ClubcardInitializing");
                // Sending a null discount clears any special-discount selection that listeners
                // still hold from an earlier load.
                MessagingCenter.Send<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount", null);

                this.IsLoggedIn = await this.authorizationService.IsLoggedInAsync();
                var isClubcardProgramEnabled = false;

                // Only logged-in users get the enabled check; when the program is off, the result
                // of the enable request becomes the flag, so guests always get false.
                if (this.IsLoggedIn)
                {
                    isClubcardProgramEnabled = await this.clubcardRESTService.IsClubcardEnabledAsync();
                    if (!isClubcardProgramEnabled)
                    {
                        isClubcardProgramEnabled = await this.clubcardRESTService.EnableClubcardStateAsync();
                    }
                }

                // These four requests run one after another and do not depend on login; the
                // partner page starts at offset 0 with no city or category filter.
                var levelInfoByLevel = await this.clubcardRESTService.GetLevelInfoByLevelAsync();
                var partnerItems = await this.clubcardRESTService.GetPartnersAsync(new ClubcardPartnerRequest(0, this.itemsToLoad));
                var partnerCities = await this.clubcardRESTService.GetCitiesAsync();
                var partnerCategories = await this.clubcardRESTService.GetCategoriesAsync();

                var clubcardLoaderViewModel = new ClubcardLoaderViewModel()
                {
                    IsClubcardProgramEnabled = isClubcardProgramEnabled,
                    PartnerItems = partnerItems,
                    PartnerCities = partnerCities,
                    PartnerCategories = partnerCategories,
                    LevelInfoByLevel = levelInfoByLevel
                };
                // Each load creates a new loader view model, so the filter handler is attached to
                // that new instance.
                clubcardLoaderViewModel.OnPartnerFilterChanged += ClubcardLoaderViewModel_OnPartnerFilterChanged;
                // Card data is loaded before the result is returned, so the page first appears
                // with card fields filled and, when the reload rule holds, with special discounts.
                await this.LoadCardAsync(clubcardLoaderViewModel);

                this.Loader.ShowEmptyState = false;

                return clubcardLoaderViewModel;
            }
            catch (Exception ex)
            {
                throw new Exception(Language.Current.PageLoadingError, ex);
            }
        }

        /// <summary>
        /// Shared by InitializeAsync and the timer. A null card response maps every time to zero,
        /// the Basic level and a black card color, and the card is marked unavailable.
        /// </summary>
        private async Task LoadCardAsync(ClubcardLoaderViewModel clubcardLoaderViewModel)
        {
            ClubcardLevelViewModel level = default;
            var cardResponse = await this.clubcardRESTService.GetCardAsync();
            // Computed before CardLevel is overwritten below, so it compares the stored level with
            // the new one. With a card code and an unchanged level it is false; a level change
            // makes it true, and a missing code makes it true on every call, so each timer tick
            // refetches discounts while there is no card.
            var reloadSpecialDiscounts = (cardResponse?.Galbeno == null || clubcardLoaderViewModel.CardLevel != (cardResponse?.CardLevel ?? CardLevel.Basic));

            var listeningTimeForActualLevel = TimeSpan.FromSeconds(cardResponse?.ListeningTimeForActualLevel ?? 0);
            // Uses the time to the next level when present, otherwise falls back to ListeningTime
            // (the zero test yields the same value either way). Example: next-level time null and
            // ListeningTime 3600 gives one hour; a null response gives zero.
            var listeningTimeToNextLevel = TimeSpan.FromSeconds(cardResponse?.ListeningTimeToAchieveNextLevel ?? (cardResponse?.ListeningTime == 0 ? 0 : cardResponse?.ListeningTime ?? 0));
            var listeningTimeToKeepActualLevel = TimeSpan.FromSeconds(cardResponse?.ListeningTimeToKeepActualLevel ?? 0);

            clubcardLoaderViewModel.IsCardAvailable = (cardResponse?.Galbeno != null);
            clubcardLoaderViewModel.Code = cardResponse?.Galbeno;
            clubcardLoaderViewModel.CardImage = cardResponse?.FrontImageUrl;
            clubcardLoaderViewModel.ListeningTime = TimeSpan.FromSeconds((cardResponse?.ListeningTime ?? 0));
            clubcardLoaderViewModel.ListeningTimeToAchieveNextLevel = listeningTimeToNextLevel;
            clubcardLoaderViewModel.ListeningTimeForActualLevel = listeningTimeForActualLevel;
            clubcardLoaderViewModel.ListeningTimeToKeepActualLevel = listeningTimeToKeepActualLevel;
            clubcardLoaderViewModel.CardLevel = cardResponse?.CardLevel ?? CardLevel.Basic;
            // Reads the level's hex color from LevelInfoByLevel through TryGetValue; a missing
            // dictionary or a missing level entry gives black.
            clubcardLoaderViewModel.CardColor = (clubcardLoaderViewModel.LevelInfoByLevel?.TryGetValue(clubcardLoaderViewModel.CardLevel, out level) ?? false) ? Color.FromHex(level.Color) : Color.Black;

            if (reloadSpecialDiscounts)
            {
                await LoadSpecialDiscountsAsync(clubcardLoaderViewModel);
            }
        }

        private async Task LoadSpecialDiscountsAsync(ClubcardLoaderViewModel clubcardLoaderViewModel)
        {
            // Replaces the whole collection with the first page (offset 0, five items);
            // LoadMoreSpecialDiscountsAsync then appends to it.
            clubcardLoaderViewModel.SpecialDiscounts = await clubcardRESTService.GetSpecialDiscountsAsync(new LazyLoadingRequest(0, itemsToLoad));
        }

        /// <summary>
        /// A null partner is ignored. The message is sent before SelectedPartner is set, and
        /// failures are only reported to App Center with the method name, never shown to the user.
        /// </summary>
        private Task PartnerSelectedAsync(ClubcardPartnerViewModel partner)
        {
            try
            {
                if (partner != null)
                {
                    MessagingCenter.Send<object, ClubcardPartnerViewModel>(this, "ClubcardSelectPartner", partner);
                    if (this.Loader.Result != null)
                    {
                        this.Loader.Result.SelectedPartner = partner;
                    }
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { nameof(ClubcardPartnerViewModel), nameof(PartnerSelectedAsync) }
                };

                Crashes.TrackError(ex, attributes);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike partner selection, a null discount is forwarded, which clears the selection for
        /// listeners and on the result.
        /// </summary>
        private Task SpecialDiscountSelectedAsync(ClubcardCardSpecialDiscountViewModel specialDiscount)
        {
            try
            {
                MessagingCenter.Send<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount", specialDiscount);
                if (this.Loader.Result != null)
                {
                    this.Loader.Result.SelectedSpecialDiscount = specialDiscount;
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { nameof(ClubcardCardSpecialDiscountViewModel), nameof(SpecialDiscountSelectedAsync) }
                };

                Crashes.TrackError(ex, attributes);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the accept request and then marks the discount as already in use locally. For
        /// discounts whose ClubcardSendCode is true, listeners are cleared first and then sent the
        /// updated item, so they show the new code and status.
        /// </summary>
        private async Task AcceptCouponAsync(ClubcardCardSpecialDiscountViewModel specialDiscount)
        {
            try
            {
                if (specialDiscount != null)
                {
                    if (specialDiscount.ClubcardSendCode ?? false)
                    {
                        MessagingCenter.Send<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount", null);
                    }

                    // ClubcardSendCode false or null gives no code. When it is true, a blank
                    // coupon code falls back to the card code (Loader.Result.Code, from the card
                    // response), otherwise the coupon's own code is used. Example: send-code on,
                    // coupon code empty, card code present, so the card code is sent.
                    var code = (specialDiscount.ClubcardSendCode ?? false) ? string.IsNullOrWhiteSpace(specialDiscount.ClubcardCouponCode) ? this.Loader.Result?.Code : specialDiscount.ClubcardCouponCode : null;
                    await clubcardRESTService.AcceptCouponAsync(new AcceptCouponRequest() { CouponId = specialDiscount.Id, Code = code });

                    // Reached only when the request did not throw; on failure the item keeps its
                    // old code and status, and the error snackbar shows the exception's HResult.
                    specialDiscount.Code = code;
                    specialDiscount.Status = Common.Enumerators.Clubcard.SpecialDiscountStatus.AlreadyInUse;

                    if (specialDiscount.ClubcardSendCode ?? false)
                    {
                        MessagingCenter.Send<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount", specialDiscount);
                    }

                    await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MessageValidationInfoSuccessfullyAcceptCoupon);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { nameof(ClubcardCardSpecialDiscountViewModel), nameof(AcceptCouponAsync) }
                };

                Crashes.TrackError(ex, attributes);
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
        }

        /// <summary>
        /// Copies the Code that AcceptCouponAsync stored on the item. Only discounts with
        /// ClubcardSendCode true are copied; for the rest the command does nothing.
        /// </summary>
        private async Task CopyCouponCodeAsync(ClubcardCardSpecialDiscountViewModel specialDiscount)
        {
            try
            {
                if (specialDiscount != null)
                {
                    if (specialDiscount.ClubcardSendCode ?? false)
                    {
                        await Xamarin.Essentials.Clipboard.SetTextAsync(specialDiscount.Code);
                        await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.MessageInfoCodeCopiedToClipboard);
                    }
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { nameof(ClubcardCardSpecialDiscountViewModel), nameof(CopyCouponCodeAsync) }
                };

                Crashes.TrackError(ex, attributes);
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
        }

        /// <summary>
        /// Requests the next page with the current city and category filter, using the current
        /// partner count as the offset, and shows the list view's busy state while it runs.
        /// </summary>
        private async Task LoadMorePartnersAsync(object sender)
        {
            try
            {
                if (sender is SfListView listView)
                {
                    listView.IsBusy = true;
                }

                var newPartners = await this.clubcardRESTService.GetPartnersAsync(new ClubcardPartnerRequest(
                    this.Loader.Result?.SelectedPartnerCity,
                    this.Loader.Result?.SelectedPartnerCategory,
                    this.Loader.Result?.PartnerItems?.Count ?? 0,
                    this.itemsToLoad));

                if (newPartners == null)
                {
                    // A null page returns early; the list view's busy flag set above is cleared
                    // in the finally block.
                    return;
                }

                // Deduplicates by Id against the items already shown; the set is built once,
                // before the loop.
                var itemIds = this.Loader.Result?.PartnerItems?.Select(p => p.Id).ToHashSet() ?? new HashSet<Guid>();
                var anyPartnerAdded = false;

                foreach (var partnerItem in newPartners)
                {
                    if (!itemIds.Contains(partnerItem.Id))
                    {
                        // Adds are queued to the main thread when called from another thread, so
                        // the collection count may lag until those queued adds run.
                        if (!Xamarin.Essentials.MainThread.IsMainThread)
                        {
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.Loader.Result?.PartnerItems?.Add(partnerItem);
                            });
                        }
                        else
                        {
                            this.Loader.Result?.PartnerItems?.Add(partnerItem);
                        }

                        anyPartnerAdded = true;
                    }
                }

                // When the page brought no unseen Id, load-more is turned off on this list view so
                // scrolling stops asking for further pages.
                if (sender is SfListView listView2)
                {
                    if (!anyPartnerAdded)
                    {
                        listView2.LoadMoreOption = LoadMoreOption.None;
                    }
                }
            }
            catch (Exception ex)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                if (sender is SfListView busyListView)
                {
                    busyListView.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Appends the next page of discounts using the current count as the offset; unlike
        /// partners there is no Id check and load-more is never turned off.
        /// </summary>
        private async Task LoadMoreSpecialDiscountsAsync(object sender)
        {
            try
            {
                if (sender is SfListView listView)
                {
                    listView.IsBusy = true;
                }

                var specialDiscounts = await clubcardRESTService.GetSpecialDiscountsAsync(new LazyLoadingRequest(this.Loader.Result?.SpecialDiscounts?.Count ?? 0, itemsToLoad));
                if (specialDiscounts == null)
                {
                    return;
                }

                foreach (var specialDiscount in specialDiscounts)
                {
                    if (!Xamarin.Essentials.MainThread.IsMainThread)
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            this.Loader.Result?.SpecialDiscounts?.Add(specialDiscount);
                        });
                    }
                    else
                    {
                        this.Loader.Result?.SpecialDiscounts?.Add(specialDiscount);
                    }
                }
            }
            catch (Exception ex)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                if (sender is SfListView busyListView)
                {
                    busyListView.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Fire-and-forget: fetches the first filtered page (offset 0), then removes every shown
        /// partner, asks the view to scroll, and adds the new page. The continuation may run off
        /// the main thread, hence the IsMainThread checks.
        /// </summary>
        private void ClubcardLoaderViewModel_OnPartnerFilterChanged(string selectedPartnerCity, string selectedPartnerCategory)
        {
            this.clubcardRESTService.GetPartnersAsync(new ClubcardPartnerRequest(
                selectedPartnerCity,
                selectedPartnerCategory,
                0,
                this.itemsToLoad)).ContinueWith(async t =>
            {
                if (t.IsFaulted)
                {
                    // The fault is reported through the task's aggregate exception HResult, and
                    // the list is left unchanged.
                    await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({t.Exception.HResult})");
                    return;
                }

                if (this.Loader.Result != null)
                {
                    // Iterates over a snapshot, because removing from the live collection while
                    // enumerating it would throw.
                    foreach (var partnerItem in this.Loader.Result.PartnerItems?.ToList() ?? new List<ClubcardPartnerViewModel>())
                    {
                        if (!Xamarin.Essentials.MainThread.IsMainThread)
                        {
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.Loader.Result?.PartnerItems?.Remove(partnerItem);
                            });
                        }
                        else
                        {
                            this.Loader.Result?.PartnerItems?.Remove(partnerItem);
                        }
                    }

                    // Always posted to the main thread, so it runs after any removals queued
                    // above.
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send<object>(this, "ClubcardScrollToBottom");
                    });

                    foreach (var partnerItem in t.Result)
                    {
                        if (!Xamarin.Essentials.MainThread.IsMainThread)
                        {
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.Loader.Result?.PartnerItems?.Add(partnerItem);
                            });
                        }
                        else
                        {
                            this.Loader.Result?.PartnerItems?.Add(partnerItem);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Only reacts when no user is logged in: it opens the authentication page and then sends a
        /// request through the ReactiveUI message bus. Logged-in users get no action.
        /// </summary>
        private async Task CardSelectedAsync(object sender)
        {
            if (!await this.authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(1));
            }
        }

        /// <summary>
        /// Sets the flag at once, then reloads; InitializeAsync reads the login state from the
        /// service again.
        /// </summary>
        private Task AuthorizationService_OnUserLoggedOutAsync()
        {
            this.IsLoggedIn = false;
            this.Loader.Load(async (_) => await InitializeAsync());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same reload as logout; the new result gets the enabled check and the card of the user
        /// who just logged in.
        /// </summary>
        private Task AuthorizationService_OnUserLoggedInAsync()
        {
            this.IsLoggedIn = true;
            this.Loader.Load(async (_) => await InitializeAsync());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on a thread-pool timer thread and only refreshes card data; ticks before the first
        /// load completes are skipped.
        /// </summary>
        private void tmrCheckCard_Check(object state)
        {
            if (this.Loader.Result != null)
            {
                // Stops the timer before the refresh so a slow card request cannot overlap the
                // next tick.
                this.tmrCheckCard?.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                // The continuation re-arms the timer whether the refresh succeeded or failed, and
                // any exception stays inside the task. After Dispose the field is null, so
                // re-arming is skipped.
                this.LoadCardAsync(this.Loader.Result).ContinueWith(p =>
                {
                    this.tmrCheckCard?.Change(TimeSpan.FromSeconds(this.cardCheckIntervalInSeconds), TimeSpan.FromSeconds(this.cardCheckIntervalInSeconds));
                });
            }
        }

        /// <summary>
        /// Copies the timer to a local and clears the field before disposing it, so a running
        /// callback or continuation sees null and does not restart it. The finalizer can then run
        /// its null-safe cleanup again.
        /// </summary>
        public override void Dispose()
        {
            this.authorizationService.OnUserLoggedInAsync -= AuthorizationService_OnUserLoggedInAsync;
            this.authorizationService.OnUserLoggedOutAsync -= AuthorizationService_OnUserLoggedOutAsync;
            var timer = this.tmrCheckCard;
            this.tmrCheckCard = null;
            timer?.Dispose();
            base.Dispose();
        }
    }
}
