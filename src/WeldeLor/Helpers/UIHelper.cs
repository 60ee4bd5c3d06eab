/*
 * Static hook for a callback receiving the application's visibility as a Boolean; null until
 * assigned.
 */
using System;

namespace WeldeLor.Helpers
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public static class UIHelper
    {
        public static Action<Boolean> ApplicationVisibilityChanged { get; set; }
    }
}
