/*
 * Tooltip sides numbered 1 to 4, so a zero default value names no member.
 */
namespace WeldeLor.Enumerators.General
{
    public enum TooltipPosition
    {
        Top = 1,

        Bottom = 2,

        Right = 3,

        Left = 4
    }
}
