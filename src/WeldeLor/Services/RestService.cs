/*
 * Sends JSON POST requests through one shared HttpClient and turns the responses into typed
 * results in three styles. PostWithoutRetryAsync makes a single attempt and can AES-encrypt the
 * body, and the two-type PostAsync repeats it with Polly every 10 seconds until an attempt
 * finishes without throwing. The three-type PostAsync makes one attempt and returns either the
 * result or the parsed error body, while the one-type PostAsync posts no body and retries the same
 * way. All of them read bodies through DeserializeJsonFromStream, and SetupAccessToken sets the
 * Authorization header that later requests carry.
 */
using Common.Utils;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using Polly;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class RestService : IRestService
    {
        /// <summary>
        /// One client lives as long as the instance, so the timeout and the headers set by
        /// SetupAccessToken are shared by every call.
        /// </summary>
        HttpClient client;
        JsonSerializer serializer;
        /// <summary>
        /// Default settings, used by JsonConvert for request bodies and by the serializer built in
        /// the constructor for response bodies.
        /// </summary>
        JsonSerializerSettings serializerSettings = new JsonSerializerSettings();

        public RestService()
        {
            // A request that runs past ConstantsSystem.connectionTimeout throws. The retrying
            // overloads then wait 10 seconds and try again.
            client = new HttpClient
            {
                Timeout = ConstantsSystem.connectionTimeout,
            };
            serializer = JsonSerializer.Create(serializerSettings);
        }

        /// <summary>
        /// Makes a single attempt. It returns default when the source is already cancelled or the
        /// status fails, except that a failed status throws when TResult is object. The token is
        /// not handed to HttpClient here, so cancelling after the first check does not stop a
        /// request already in flight.
        /// </summary>
        public async Task<TResult> PostWithoutRetryAsync<TRequest, TResult>(string restUrl, string path, TRequest request, bool isEncrypted = false, string password = null, CancellationTokenSource cancellationTokenSource = null)
        {
            try
            {
                // Cancel the returning if requested
                if (cancellationTokenSource?.IsCancellationRequested == true) return default;

                Uri requestUrl;
                HttpContent content = null;

                // Path.Combine joins the base and the route. new Uri needs the result to be
                // absolute, otherwise it throws UriFormatException, which the catch below wraps.
                requestUrl = new Uri(System.IO.Path.Combine(restUrl, path));

                // A null request sends a POST with no content.
                if (request != null)
                {
                    var serialize = JsonConvert.SerializeObject(request, serializerSettings);

                    // Encryption needs both the flag and a non-blank password; if either is
                    // missing the body goes out as plain JSON. Encrypted text is sent labelled
                    // text/plain.
                    if (isEncrypted && !string.IsNullOrWhiteSpace(password))
                    {
                        serialize = EncryptDecryptUtils.AES_Encrypt(serialize, password);
                        content = new StringContent(serialize, Encoding.UTF8, "text/plain");
                    }
                    else
                        content = new StringContent(serialize, Encoding.UTF8, "application/json");
                }

                using (var response = await client.PostAsync(requestUrl, content))
                {
                    var responseStream = await response.Content.ReadAsStreamAsync();

                    if (response.IsSuccessStatusCode)
                        return DeserializeJsonFromStream<TResult>(responseStream);
                    else if (typeof(TResult) == typeof(object))
                        response.EnsureSuccessStatusCode();
                }

                return default;
            }
            catch (Exception ex)
            {
                // Every failure, including a failed status, is wrapped with the URL in the
                // message, and the original exception becomes InnerException.
                throw new Exception($"Request was not successful: {restUrl}/{path}", ex);
            }
        }

        /// <summary>
        /// Any exception from an attempt is retried after a fixed 10 seconds with no limit and
        /// nothing logged. The call completes only when an attempt returns, and that can be a
        /// default result for a failed status or a cancelled source. For example, a server
        /// returning 500 with TResult of object is retried every 10 seconds until it succeeds or
        /// the source is cancelled, and the next attempt after cancelling returns default.
        /// </summary>
        public async Task<TResult> PostAsync<TRequest, TResult>(string restUrl, string path, TRequest request, bool isEncrypted = false, string password = null, CancellationTokenSource cancellationTokenSource = null)
        {
            var result =
                await Policy
                .Handle<Exception>()
                .WaitAndRetryForeverAsync(
                    tryCount =>
                    {
                        return TimeSpan.FromSeconds(10);
                    },
                    (ex, tryCount, delay) =>
                    {
                    })
                .ExecuteAsync(async () =>
                {
                    return await PostWithoutRetryAsync<TRequest, TResult>(restUrl, path, request, isEncrypted, password, cancellationTokenSource);
                });

            return result;
        }

        /// <summary>
        /// No retry and no encryption. On success the body becomes TResult and TError is default.
        /// On any other status the body is read as TError, so a 400 with an error JSON gives
        /// (default, error). Cancelling during the request throws through the catch.
        /// </summary>
        public async Task<(TResult, TError)> PostAsync<TRequest, TResult, TError>(string restUrl, string path, TRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            try
            {
                // Cancel the returning if requested
                if (cancellationTokenSource?.IsCancellationRequested == true) return (default, default);

                Uri requestUrl;
                HttpContent content = null;

                requestUrl = new Uri(System.IO.Path.Combine(restUrl, path));

                if (request != null)
                    content = new StringContent(JsonConvert.SerializeObject(request, serializerSettings), Encoding.UTF8, "application/json");

                using (var response = await client.PostAsync(requestUrl, content, cancellationTokenSource?.Token ?? default))
                {
                    var responseStream = await response.Content.ReadAsStreamAsync();

                    if (response.IsSuccessStatusCode)
                        return (DeserializeJsonFromStream<TResult>(responseStream), default);
                    else
                        return (default, DeserializeJsonFromStream<TError>(responseStream));
                }
            }
            catch (Exception ex)
            {
                // Attaches the route to the App Center report before the exception goes back to
                // the caller.
                var properties = new Dictionary<string, string>
                {
                    {"Message", "Request was not successful." },
                    {"Path", $"{restUrl}/{path}"},
                    {"RestService", "PostAsync" }
                };

                Crashes.TrackError(ex, properties);

                throw ex;
            }
        }

        /// <summary>
        /// Posts with no body. Only exceptions are retried, every 10 seconds with no limit, and
        /// each one is reported to App Center first. A failed status returns default(T1) at once,
        /// for example false for bool.
        /// </summary>
        public async Task<T1> PostAsync<T1>(string restUrl, string path, CancellationTokenSource cancellationTokenSource = null)
        {
            var result =
                await Policy
                .Handle<Exception>()
                .WaitAndRetryForeverAsync(
                    tryCount =>
                    {
                        return TimeSpan.FromSeconds(10);
                    },
                    (ex, tryCount, delay) =>
                    {
                        var properties = new Dictionary<string, string>
                        {
                            {"Message", "Request was not successful." },
                            {"Path", $"{restUrl}/{path}"},
                            {"RestService", "PostAsync" }
                        };

                        Crashes.TrackError(ex, properties);
                    })
                .ExecuteAsync(async () =>
                {
                    // Cancel the returning if requested
                    if (cancellationTokenSource?.IsCancellationRequested == true) return default;

                    // The cancellation check above runs on every attempt. If the source is
                    // cancelled during a request, the cancellation exception is retried, and the
                    // attempt 10 seconds later returns default at that check.
                    Uri requestUrl;

                    requestUrl = new Uri(System.IO.Path.Combine(restUrl, path));

                    HttpContent content = null;

                    using (var response = await client.PostAsync(requestUrl, content, cancellationTokenSource?.Token ?? default))
                    {
                        var responseStream = await response.Content.ReadAsStreamAsync();

                        if (response.IsSuccessStatusCode)
                            return DeserializeJsonFromStream<T1>(responseStream);
                    }

                    return default(T1);
                });

            return result;
        }

        /// <summary>
        /// Returns default for a missing or unreadable stream. Disposing the readers also closes
        /// the response stream.
        /// </summary>
        T DeserializeJsonFromStream<T>(System.IO.Stream stream)
        {
            if (stream == null || !stream.CanRead)
                return default;

            using (var sr = new System.IO.StreamReader(stream))
            using (var jsonTextReader = new JsonTextReader(sr))
                return serializer.Deserialize<T>(jsonTextReader);
        }

        /// <summary>
        /// Method to set the bearer token
        /// </summary>
        /// <param name="accessToken">Access Token</param>
        /// <returns>None</returns>
        public void SetupAccessToken(string accessToken = null)
        {
            // The header applies to every later call of every method, because they all share one
            // client; null removes it.
            if (accessToken != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            else
                client.DefaultRequestHeaders.Authorization = null;
        }
    }
}
