/*
 * Polls a REST endpoint for the current promotion every 15 seconds, keeps the latest result and
 * passes it to OnBannerChanged.
 */
using Common.Models.General;
using Common.Models.Promotion;
using WeldeLor.Constants;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public class PromotionService : IPromotionService
    {
        private readonly IPromotionRESTService promotionRESTService;
        private readonly Timer promotionTimer;
        private PromotionModel latestMarketingContent;

        public Action<PromotionModel> OnBannerChanged { get; set; }

        public PromotionService(IPromotionRESTService promotionRESTService)
        {
            this.promotionRESTService = promotionRESTService;
            // First check after 15 seconds, then every 15 seconds, on thread-pool threads.
            promotionTimer = new System.Threading.Timer(CheckPromotion, null, 15000, 15000);
        }

        ~PromotionService()
        {
            promotionTimer.Dispose();
        }

        private void CheckPromotion(object state)
        {
            // Stops the timer while the request runs so a slow response cannot overlap the next
            // check.
            promotionTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // The continuation runs even if the request failed. In that case the result is
            // skipped, and the timer is still restarted.
            promotionRESTService.GetPromotion(null).ContinueWith(p =>
            {
                if (p.Status == TaskStatus.RanToCompletion)
                {
                    latestMarketingContent = p.Result;
                    // Invoked on the continuation's thread; this code does not move the call to
                    // the UI thread.
                    OnBannerChanged?.Invoke(p.Result);
                }
                else
                {
                    // Observes the failure.
                    _ = p.Exception;
                }

                // Restarting only here, after success or failure, keeps at most one request in
                // flight.
                promotionTimer.Change(15000, 15000);
            });
        }
    }
}
