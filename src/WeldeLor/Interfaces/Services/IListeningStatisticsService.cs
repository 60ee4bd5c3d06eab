using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Counts the live listening time while audio plays and sends it to the server. It works from
    /// its own timer once created.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IListeningStatisticsService
    {
    }
}
