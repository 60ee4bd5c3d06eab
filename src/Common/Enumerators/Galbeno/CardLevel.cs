/*
 * Card levels numbered 2 to 6, each given a lowercase text name by EnumMember for serializers that
 * honor it; no member is 0.
 */
using System.Runtime.Serialization;

namespace Common.Enumerators.Galbeno
{
    public enum CardLevel
    {
        [EnumMember(Value = "basic")]
        Basic = 2,

        [EnumMember(Value = "light")]
        Light = 3,

        [EnumMember(Value = "classic")]
        Classic = 4,

        [EnumMember(Value = "extra")]
        Extra = 5,

        [EnumMember(Value = "business")]
        Business = 6
    }
}
