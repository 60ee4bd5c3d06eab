/*
 * Quality flags where Normal is 0 and sets no bit; Order numbers them Mobile 0, SD 1, Normal 2, HD
 * 3.
 */
using System;
using Common.Types;

namespace Common.Enumerators.Settings
{
    [Flags]
    public enum EStreamQuality
    {
        [Order(2)]
        Normal = 0x00,

        [Order(1)]
        SD = 0x01,

        [Order(3)]
        HD = 0x02,

        [Order(0)]
        Mobile = 0x04,
    }
}
