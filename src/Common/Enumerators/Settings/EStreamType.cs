/*
 * Stream delivery type: Normal is 0 and the default, and HLS is 1.
 */
namespace Common.Enumerators.Settings
{
    public enum EStreamType
    {
        Normal,

        HLS
    }
}
