/*
 * Carries a member's club card data read from JSON: front and back images, listening-time figures,
 * the current CardLevel and its colour. It is a plain data class with no change notifications, so
 * a view bound to it does not refresh when a property is reassigned later.
 */
using Common.Enumerators.Galbeno;
using Newtonsoft.Json;

namespace Common.ViewModels.Clubcard
{
    public class ClubcardCardViewModel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Galbeno { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FrontImageUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackImageUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int ListeningTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int ListeningTimeForActualLevel { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays null rather than becoming 0, unlike the two int
        /// listening-time properties above.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ListeningTimeToAchieveNextLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ListeningTimeToKeepActualLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CardLevel CardLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LevelColor { get; set; }
    }
}
