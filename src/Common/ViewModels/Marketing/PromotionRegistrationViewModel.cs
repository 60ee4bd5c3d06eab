/*
 * Carries a person's registration for a promotion: name, email address, promotion id and type, and
 * environment data, each marked for JSON.
 */
using Common.Enumerators.Promotions;
using Newtonsoft.Json;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Marketing
{
    [Preserve(AllMembers = true)]
    public class PromotionRegistrationViewModel
    {
        [JsonProperty]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty]
        public string EmailAddress
        {
            get;
            set;
        }

        [JsonProperty]
        public Guid? PromotionId
        {
            get;
            set;
        }

        [JsonProperty]
        public EPromotionType? PromotionType
        {
            get;
            set;
        }

        [JsonProperty]
        public string EnvironmentData
        {
            get;
            set;
        }

        /// <summary>
        /// Joins the fields with spaces and leaves out PromotionType. Null values become empty
        /// text, so a missing field shows up as an extra space.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} {EmailAddress} {PromotionId} {EnvironmentData}";
        }
    }
}
