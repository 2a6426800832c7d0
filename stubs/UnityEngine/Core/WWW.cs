// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient. The request starts at once; reading
// isDone, error or text waits until it has finished, so to the game it completes within the frame.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<(string error, string text)> request;

        public WWW(string url)
        {
            request = Send(() => client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            request = Send(() => client.PostAsync(url, new ByteArrayContent(Array.Empty<byte>())));
        }

        private static async Task<(string, string)> Send(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                using (HttpResponseMessage response = await send().ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        return ((int)response.StatusCode + " " + response.ReasonPhrase, body);
                    }
                    return (null, body);
                }
            }
            catch (Exception e)
            {
                return (e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host: " + e.Message, "");
            }
        }

        public bool isDone
        {
            get
            {
                request.Wait();
                return true;
            }
        }

        public string error
        {
            get { return request.Result.error; }
        }

        public string text
        {
            get { return request.Result.text; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }

    // Stand-in for UnityEngine.WWWForm: the game fills in no fields, so the post body is empty.
    public class WWWForm
    {
    }
}
