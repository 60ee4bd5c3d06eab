/*
 * Describes one club card level read from JSON: its name, colour, days until it expires and an
 * optional minimum listening duration in minutes.
 */
using Newtonsoft.Json;

namespace Common.ViewModels.Clubcard
{
    public class ClubcardLevelViewModel
    {
        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public int ExpireInDays { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? MinDurationToListenInMinutes { get; set; }

        [JsonProperty]
        public string Color { get; set; }
    }
}
