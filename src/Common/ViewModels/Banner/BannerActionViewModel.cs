/*
 * Holds a banner schedule id and the action taken on it. BannerActionRequest carries the same pair
 * of values, under the name Id.
 */
using Common.Enumerators.Banners;

namespace Common.ViewModels.Banner
{
    public class BannerActionViewModel
    {
        public int ScheduleId
        {
            get;
            set;
        }

        public BannerActionType ActionType
        {
            get;
            set;
        }
    }
}
