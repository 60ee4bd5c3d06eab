/*
 * Declares the asynchronous poll calls. GetLatestPollAsync and GetPollNavigationItemAsync take the
 * same PollRequest but return the full PollViewModel or only a PollNavigationItemViewModel.
 * GetPollStateAsync answers with a bool, and SetPollAnswerAsync returns dynamic. Each takes an
 * optional CancellationTokenSource.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Requests;
using Common.ViewModels.Poll;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Poll calls: the latest poll, its state and navigation, and the answers.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPollRESTService
    {
        Task<PollViewModel> GetLatestPollAsync(PollRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<dynamic> SetPollAnswerAsync(PollAnswerRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<PollNavigationItemViewModel> GetPollNavigationItemAsync(PollRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<bool> GetPollStateAsync(PollStateRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
