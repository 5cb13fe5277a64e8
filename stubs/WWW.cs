// Stand-in for the engine's (Unity) WWW: a real HTTP GET through HttpClient, which honours
// http_proxy.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts the GET at once; a coroutine yielding it waits until it is done.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;

        public bool isDone { get { return done; } }

        public string text { get; private set; }

        /// <summary>
        /// Null on success; the status or the exception message otherwise.
        /// </summary>
        public string error { get; private set; }

        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }
}
