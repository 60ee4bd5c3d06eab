/*
 * Declares one asynchronous call that sends an UpdateListeningStatisticRequest and returns
 * dynamic, so its response has no compile-time type.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Requests;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Listening statistics calls.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IListeningStatistcsRESTService
    {
        Task<dynamic> UpdateListeningStatisticAsync(UpdateListeningStatisticRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
