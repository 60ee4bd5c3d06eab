/*
 * Plain user profile data for JSON with Newtonsoft, raising no change notifications. Null strings
 * are left out of the output, while the nullable date and gender have no such setting and follow
 * the serializer's own settings.
 */
using Common.Enumerators.User;
using Newtonsoft.Json;
using System;

namespace Common.ViewModels.General
{
    public class UserBasicViewModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Left out of the JSON when null, so a user object without a password does not send one.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        [JsonProperty]
        public DateTime? DayOfBirth { get; set; }

        [JsonProperty]
        public EUserGender? Gender { get; set; }

        [JsonProperty(NullValueHandling =NullValueHandling.Ignore)]
        public string Country { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }

        /// <summary>
        /// Being a bool, it is always written, false included.
        /// </summary>
        [JsonProperty]
        public bool SubscribedToNewsletters { get; set; }
    }
}
