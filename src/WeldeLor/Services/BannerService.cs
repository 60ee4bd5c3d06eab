/*
 * Keeps an in-memory cache of banner schedules keyed by position. A timer refreshes it, first
 * firing after 5 seconds and then polling the banner REST service every checkPeriod milliseconds.
 * Each poll compares the response with the cache and raises OnBannerChanged once for each position
 * that was added, removed or given a different LastUpdated. Display and click actions go straight
 * to the REST service, while reads come only from the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.Banners;
using Common.Models.Requests;
using Common.ViewModels.Banner;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;

namespace WeldeLor.Services
{
    public class BannerService : IBannerService
    {
        private readonly IBannerRESTService bannerRESTService;
        /// <summary>
        /// A concurrent dictionary is used because the poll continuation writes it on a thread-pool
        /// thread while callers read it through GetBannerByPositionAsync.
        /// </summary>
        private readonly ConcurrentDictionary<BannerPosition, BannerScheduleViewModel> bannersByPosition = new ConcurrentDictionary<BannerPosition, BannerScheduleViewModel>();
        private readonly Timer bannerTimer;
        /// <summary>
        /// Poll interval in milliseconds, also used to re-arm the timer after each check.
        /// </summary>
        private readonly int checkPeriod = 60000;

        public Action<BannerPosition>? OnBannerChanged { get; set; }

        public BannerService(IBannerRESTService bannerRESTService)
        {
            this.bannerRESTService = bannerRESTService;
            bannerTimer = new Timer(CheckBanner, null, 5000, checkPeriod);
        }

        ~BannerService()
        {
            bannerTimer.Dispose();
        }

        public Task<BannerScheduleViewModel?> GetBannerByPositionAsync(BannerPosition position)
        {
            // Served from the cache without a network call, so it yields null until a poll has
            // stored a banner for that position.
            return Task.FromResult(bannersByPosition.GetValueOrDefault(position));
        }

        public Task MarkBannerAsDisplayedAsync(int bannerId)
        {
            return bannerRESTService.SetBannerActionAsync(new BannerActionRequest(BannerActionType.View, scheduleId: bannerId));
        }

        public Task MarkBannerAsClickedAsync(int bannerId)
        {
            return bannerRESTService.SetBannerActionAsync(new BannerActionRequest(BannerActionType.Click, scheduleId: bannerId));
        }

        private void CheckBanner(object state)
        {
            // Stops the timer while the request is in flight so checks cannot overlap; each branch
            // of the continuation re-arms it.
            bannerTimer.Change(Timeout.Infinite, Timeout.Infinite);

            bannerRESTService.GetBannersAsync(new BannersRequest()).ContinueWith(p =>
            {
                // On failure or cancellation the cache is left unchanged and no position is
                // reported.
                if (p.Status != TaskStatus.RanToCompletion)
                {
                    // Observe the failure and keep checking on the regular period.
                    _ = p.Exception;
                    bannerTimer.Change(checkPeriod, checkPeriod);
                    return;
                }

                var notifyPositions = new HashSet<BannerPosition>();
                if (p.Result != null)
                {
                    // Remove unused banner
                    var allBannerPosition = p.Result.Select(r => r.Position);
                    // Positions that are cached but absent from the response are dropped and
                    // reported. For example, if the cache holds A and B and the response lists
                    // only A, B is removed and notified.
                    foreach (var positionToRemove in bannersByPosition.Keys.Except(allBannerPosition))
                    {
                        bannersByPosition.TryRemove(positionToRemove, out _);
                        notifyPositions.Add(positionToRemove);
                    }

                    // Check and add new banner.
                    foreach (var bannerToAdd in p.Result)
                    {
                        // A position is reported when it is new or its LastUpdated differs; the
                        // cache entry is overwritten either way.
                        if (!bannersByPosition.TryGetValue(bannerToAdd.Position, out var cachedBanner) || cachedBanner?.LastUpdated != bannerToAdd.LastUpdated)
                        {
                            notifyPositions.Add(bannerToAdd.Position);
                        }

                        bannersByPosition[bannerToAdd.Position] = bannerToAdd;
                    }
                }
                else
                {
                    // A null result leaves the cache untouched but reports every cached position.
                    notifyPositions = bannersByPosition.Keys.ToHashSet();
                }

                // Wait 1 min.
                bannerTimer.Change(checkPeriod, checkPeriod);

                // Send event banner changed.
                foreach (var notifyPosition in notifyPositions)
                {
                    // Handlers run on the continuation's thread, not the UI thread, and only after
                    // the timer has been re-armed.
                    OnBannerChanged?.Invoke(notifyPosition);
                }
            });
        }
    }
}
