/*
 * Names the messages passed between parts of the app. Each value is built with nameof, so it is
 * the text of its own identifier.
 */
namespace WeldeLor.Constants
{
    public class MessageConstants
    {
        /// <summary>
        /// For example, FavoritesChanged holds the string "FavoritesChanged", and renaming the
        /// field renames the message too.
        /// </summary>
        public const string FavoritesCanMarkAsFavoriteChanged = nameof(FavoritesCanMarkAsFavoriteChanged);
        public const string FavoritesChanged = nameof(FavoritesChanged);
        public const string AudioPositionChanged = nameof(AudioPositionChanged);
        public const string PlayerStateRequest = nameof(PlayerStateRequest);
        public const string AnotherPollQuestionActivated = nameof(AnotherPollQuestionActivated);
        /// <summary>
        /// The request and its two response names are separate strings, so a reply can be told
        /// apart from the request that asked for it.
        /// </summary>
        public const string RadiovisionStateRequest = nameof(RadiovisionStateRequest);
        public const string RadiovisionStateResponse = nameof(RadiovisionStateResponse);
        public const string RadiovisionAvailabilityStateResponse = nameof(RadiovisionAvailabilityStateResponse);

        /// <summary>
        /// The Clubcard messages share one prefix but are all distinct values.
        /// </summary>
        public const string ClubcardInitializing = nameof(ClubcardInitializing);
        
        public const string ClubcardSelectPartner = nameof(ClubcardSelectPartner);
        public const string ClubcardSelectSpecialDiscount = nameof(ClubcardSelectSpecialDiscount);
        
        public const string ClubcardScrollToBottom = nameof(ClubcardScrollToBottom);

        public const string WebViewClicked = nameof(WebViewClicked);
    }
}
