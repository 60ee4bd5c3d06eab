using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The one HTTP client of the app. The REST services post through it to a base address and a
    /// route; the bearer header set here applies to every later request.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IRestService
    {
        Task<TResult> PostWithoutRetryAsync<TRequest, TResult>(string restUrl, string path, TRequest request, bool isEncrypted = false, string password = null, CancellationTokenSource cancellationTokenSource = null);

        Task<TResult> PostAsync<TRequest, TResult>(string restUrl, string path, TRequest request, bool isEncrypted = false, string password = null, CancellationTokenSource cancellationTokenSource = null);

        Task<(TResult, TError)> PostAsync<TRequest, TResult, TError>(string restUrl, string path, TRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<T1> PostAsync<T1>(string restUrl, string path, CancellationTokenSource cancellationTokenSource = null);

        void SetupAccessToken(string accessToken = null);
    }
}
