using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Watches the network and warns when the Internet access is lost.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IConnectivityService
    {
    }
}
