/*
 * Request bodies for banners. One asks for banners, optionally only those updated since a given
 * time; the other reports an action on a banner schedule by id and action type.
 */
using Common.Enumerators.Banners;
using Newtonsoft.Json;
using System;

namespace Common.Models.Requests
{
    public class BannersRequest
    {
        /// <summary>
        /// Left out of the JSON when null, so the parameterless constructor produces a request with
        /// no time filter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? FromUpdateTime
        {
            get;
            set;
        }

        public BannersRequest() { }

        public BannersRequest(DateTime fromUpdateTime)
        {
            FromUpdateTime = fromUpdateTime;
        }
    }

    public class BannerActionRequest
    {
        [JsonProperty]
        public int Id
        {
            get;
            set;
        }

        [JsonProperty]
        public BannerActionType ActionType
        {
            get;
            set;
        }

        public BannerActionRequest()
        {

        }

        /// <summary>
        /// The schedule id is what gets serialized as Id.
        /// </summary>
        public BannerActionRequest(BannerActionType actionType, int scheduleId)
        {
            ActionType = actionType;
            Id = scheduleId;
        }
    }
}
