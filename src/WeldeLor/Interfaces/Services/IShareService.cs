using System;
using System.Threading.Tasks;
using WeldeLor.Enumerators.General;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Shares the web link of an app page through the device's share sheet.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IShareService
    {
        Task ShareContentAsync(ENavigationPage navigationPage, Enum subPage, string slug, string title);
    }
}
