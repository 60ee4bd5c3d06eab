/*
 * Exposes a settable callback that takes a bool for picture-in-picture state changes.
 */
using FFImageLoading;
using System;

namespace WeldeLor.Interfaces.Helpers
{
    [Preserve(AllMembers = true)]
    public interface IPiPHelper
    {
        Action<bool> OnPictureInPictureStateChanging { get; set; }
    }
}
