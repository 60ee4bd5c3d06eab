/*
 * Describes a promotion with separate mobile and web media and links, each omitted from the JSON
 * when null.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Promotion
{
    public class PromotionModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MediaMobile { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MediaWeb { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LinkMobile { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LinkWeb { get; set; }

        /// <summary>
        /// SpecialLink is a plain bool, so it is never null and the Ignore setting never drops it
        /// from the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool SpecialLink { get; set; }

        [JsonProperty]
        public bool IsRegistrationEnabled { get; set; }
    }
}
