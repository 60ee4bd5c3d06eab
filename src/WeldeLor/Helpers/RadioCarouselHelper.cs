/*
 * Static hook for a callback taking an item to select; null until assigned.
 */
using System;

namespace WeldeLor.Helpers
{
    public class RadioCarouselHelper
    {
        public static Action<Object> ForceSelectItem { get; set; }
    }
}
