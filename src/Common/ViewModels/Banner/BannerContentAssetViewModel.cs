/*
 * Describes one size variant of a banner asset: its image and video URLs and its width and height.
 * It defines value equality so that lists of assets can be compared by content.
 */
using Common.Enumerators.Banners;
using System;

namespace Common.ViewModels.Banner
{
    public class BannerContentAssetViewModel : IEquatable<BannerContentAssetViewModel>
    {
        public BannerLayoutSize AssetSize
        {
            get;
            set;
        }

        public string ImageUrl
        {
            get;
            set;
        }

        public string VideoUrl
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        /// <summary>
        /// Two assets are equal only when all five fields match. URLs compare by string value, so
        /// two null URLs count as equal.
        /// </summary>
        public bool Equals(BannerContentAssetViewModel other)
        {
            return AssetSize == other.AssetSize &&
                   ImageUrl == other.ImageUrl &&
                   VideoUrl == other.VideoUrl &&
                   Width == other.Width &&
                   Height == other.Height;
        }
    }
}
