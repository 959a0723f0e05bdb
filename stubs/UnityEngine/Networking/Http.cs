// Stand-in helper for UnityEngine.Networking and WWW (engine, not rebuilt): real HTTP GET through HttpClient, off the main thread.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpResult
    {
        public long code;
        public byte[] body = new byte[0];
        public string networkError;
    }

    internal static class Http
    {
        private const int DefaultTimeoutSeconds = 5;
        private static readonly HttpClient s_client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        // Completes with the status and body, or with networkError set when no answer came (timeout, DNS, refused).
        internal static Task<HttpResult> Get(string url, int timeoutSeconds)
        {
            if (StandIn.Host.WebRedirect != null) url = StandIn.Host.WebRedirect(url);
            return Task.Run(async () =>
            {
                HttpResult result = new HttpResult();
                using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : DefaultTimeoutSeconds)))
                {
                    try
                    {
                        using (HttpResponseMessage response = await s_client.GetAsync(url, cts.Token))
                        {
                            result.code = (long)response.StatusCode;
                            result.body = await response.Content.ReadAsByteArrayAsync(cts.Token);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        result.networkError = "Request timeout";
                    }
                    catch (Exception e)
                    {
                        result.networkError = e.GetBaseException().Message;
                    }
                }
                return result;
            });
        }
    }
}
