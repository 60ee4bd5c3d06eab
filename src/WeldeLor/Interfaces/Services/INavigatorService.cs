using System;
using System.Threading.Tasks;
using Common.Enumerators.PushNotifications;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Opens the page that a push notification points to.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface INavigatorService
    {
        Task NavigateByPushNotificationDataAsync(EPushNotificationTopic pushNotificationTopic, Guid? contentId);
    }
}
