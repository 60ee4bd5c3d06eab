/*
 * Data carriers for sign-in: the session data held after authentication, the login credentials,
 * and a password-reset request. Null strings are left out of the JSON, while value-type fields are
 * always written.
 */
using Common.Utils;
using Newtonsoft.Json;

namespace Common.Models.General.Authentication
{
    public class AuthenticationData
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Token
        {
            get;
            set;
        }

        /// <summary>
        /// Always written, even when zero, because a long is never null and this attribute sets no
        /// null handling.
        /// </summary>
        [JsonProperty]
        public long TokenExpirationTime
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FullName
        {
            get;
            set;
        }

        /// <summary>
        /// Computed from FullName on every read, and it has no setter, so a value for it in
        /// incoming JSON is not stored.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UserMonogram => StringUtils.GetMonogram(FullName);
    }

    public class LoginModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as true, so a payload that omits this field leaves it true. As a bool it is never
        /// null, so the null-ignoring setting never drops it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool KeepMeLoggedIn
        {
            get;
            set;
        } = true;
    }

    public class RequestNewPasswordModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress
        {
            get;
            set;
        }
    }
}
