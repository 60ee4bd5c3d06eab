/*
 * Stream format values; Unknown is last at 2, so the zero default is Audio.
 */
namespace Common.Enumerators.Settings
{
    public enum EStreamFormat
    {
        Audio,

        Video,

        Unknown
    }
}
