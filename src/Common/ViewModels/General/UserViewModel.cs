/*
 * Adds an identifier and a login name to the basic user fields.
 */
using Newtonsoft.Json;
using System;

namespace Common.ViewModels.General
{
    public class UserViewModel : UserBasicViewModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual Guid Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LoginName { get; set; }
    }
}
