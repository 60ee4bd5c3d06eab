/*
 * Models a banner placement: a schedule with an id, position, date range and last update time,
 * holding content made of a target URL and a list of sized assets. Equality runs from the top
 * down: the schedule fields first, then the content, whose assets are matched through
 * BannerContentAssetViewModel.Equals.
 */
using Common.Enumerators.Banners;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.ViewModels.Banner
{
    public class BannerScheduleViewModel : IEquatable<BannerScheduleViewModel>
    {
        public int Id
        {
            get;
            set;
        }

        public BannerPosition Position
        {
            get;
            set;
        }

        public DateTime StartDate
        {
            get;
            set;
        }

        public DateTime EndDate
        {
            get;
            set;
        }

        public BannerContentViewModel Content
        {
            get;
            set;
        }

        public DateTime LastUpdated
        {
            get;
            set;
        }

        public bool Equals(BannerScheduleViewModel other)
        {
            // LastUpdated is checked first, so schedules updated at different times are unequal
            // even when their content is identical. The && chain stops at the first mismatch, and
            // Content is compared last through its own Equals.
            return LastUpdated == other.LastUpdated &&
                   Id == other.Id &&
                   Position == other.Position &&
                   StartDate == other.StartDate &&
                   EndDate == other.EndDate &&
                   Content.Equals(other.Content);
        }
    }

    public class BannerContentViewModel : IEquatable<BannerContentViewModel>
    {
        public string TargetUrl
        {
            get;
            set;
        }

        public List<BannerContentAssetViewModel> Assets
        {
            get;
            set;
        }

        /// <summary>
        /// Assets are compared one-way by element equality, ignoring duplicates. Extra assets
        /// in other do not make the two unequal. Both lists must not be null.
        /// </summary>
        public bool Equals(BannerContentViewModel other)
        {
            // Contains uses the asset type's IEquatable Equals, so assets match by value rather
            // than by reference, and their order in either list does not matter.
            return TargetUrl == other.TargetUrl &&
                   Assets.All(a => other.Assets.Contains(a));
        }
    }
}
