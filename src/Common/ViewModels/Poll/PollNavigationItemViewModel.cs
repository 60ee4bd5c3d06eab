/*
 * The minimal poll entry used for navigation: an id, a name and an icon. PollViewModel extends it,
 * so these fields, including the JSON-ignored RelationalDBId, appear on full polls too.
 */
using Newtonsoft.Json;
using System;

namespace Common.ViewModels.Poll
{
    public class PollNavigationItemViewModel
    {
        [JsonIgnore]
        public int RelationalDBId
        {
            get;
            set;
        }

        public Guid Id
        {
            get;
            set;
        }

        public string NavigationName
        {
            get;
            set;
        }

        public string NavigationIcon
        {
            get;
            set;
        }
    }
}
