/*
 * Promotion kinds; None is 0 and the default, followed by two named kinds.
 */
namespace Common.Enumerators.Promotions
{
    public enum EPromotionType
    {
        None,

        FindEmojis,

        FindEmojisFestival
    }
}
