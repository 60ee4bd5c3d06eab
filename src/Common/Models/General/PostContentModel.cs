/*
 * Carries one content post, identified by ItemId and Slug, with its text, media, banner links,
 * promotion flag and clubcard coupon settings. It implements IPostContentModel, so it can be
 * passed to code that works through that interface. Most properties are omitted from JSON when
 * null. ItemId, Slug and the two non-nullable bools are always written.
 */
using Common.Enumerators.Galbeno;
using Common.Interfaces.Models;
using Newtonsoft.Json;
using System;

namespace Common.Models.General
{
    public class PostContentModel : IPostContentModel
    {
        [JsonProperty]
        public Guid ItemId
        {
            get;
            set;
        }

        /// <summary>
        /// This property has no null-value handling, so a missing slug is written as an explicit
        /// null rather than left out.
        /// </summary>
        [JsonProperty]
        public string Slug
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string VideoUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a post without a date drops the field from the JSON instead of sending a
        /// default date.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? Date
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so when it is unset the field is omitted rather than sent as a zero duration.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? AverageReadingTime
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BannerMediaWeb
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BannerLink
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BannerLinkWeb
        {
            get;
            set;
        }

        /// <summary>
        /// A bool is never null, so the null-ignoring setting never removes it, and false is always
        /// written. The same holds for IsPromotion.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool BannerSpecialLink
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Author
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, unlike IsPromotion, so the JSON can carry three states: true, false, or the
        /// field left out when the value is null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsFeatured
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool IsPromotion
        {
            get;
            set;
        }

        /// <summary>
        /// When null, the minimum card level is left out entirely. When set, it is serialized as a
        /// CardLevel value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CardLevel? ClubcardMinimumLevel
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? ClubcardCanRequestSpecialDiscount
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? ClubcardSendCode
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ClubcardCouponCode
        {
            get;
            set;
        }
    }
}
