using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Push notifications: the topics subscribed to and the handling of an opened notification.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface INotificationService
    {
        void RegisterForPushNotificationTopics();
    }
}
