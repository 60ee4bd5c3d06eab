/*
 * Request bodies for the clubcard. One accepts a coupon by its id with an optional code; the other
 * lists partners in pages, filtered by city and category.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models.Requests
{
    public class AcceptCouponRequest
    {
        [JsonProperty]
        public Guid CouponId
        {
            get;
            set;
        }

        /// <summary>
        /// Omitted when null, so a coupon accepted through the one-argument constructor sends only
        /// CouponId.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code
        {
            get;
            set;
        }

        public AcceptCouponRequest() { }

        public AcceptCouponRequest(Guid couponId)
        {
            CouponId = couponId;
        }
    }
    public class ClubcardPartnerRequest : LazyLoadingRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string City
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Category
        {
            get;
            set;
        }

        public ClubcardPartnerRequest() { }

        /// <summary>
        /// The paging values from and count go unchanged to the LazyLoadingRequest constructor.
        /// This overload leaves City and Category null, so both are left out of the JSON.
        /// </summary>
        public ClubcardPartnerRequest(int from, int count) : base(from, count) { }

        public ClubcardPartnerRequest(string city, string category, int from, int count) : base(from, count)
        {
            City = city;
            Category = category;
        }
    }
}
