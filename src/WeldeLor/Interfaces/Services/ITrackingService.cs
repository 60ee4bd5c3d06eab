using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Analytics tracking. Its one call, SetCurrentScreen, is static on TrackingService.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface ITrackingService
    {
    }
}
