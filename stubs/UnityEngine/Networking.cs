// Stand-in for Unity's UnityWebRequest: a real HTTP GET. The setting UNITY_WEB_REQUEST_HOST (for example
// http://127.0.0.1:8080) replaces the scheme and host of every request, so a run points the code's fixed
// addresses at a server on this machine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly string mUrl;
        private Task mTask;

        public string url { get { return mUrl; } }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get { return mTask != null && mTask.IsCompleted; } }

        private UnityWebRequest(string _url)
        {
            string host = Environment.GetEnvironmentVariable("UNITY_WEB_REQUEST_HOST");
            Uri uri = new Uri(_url);
            mUrl = string.IsNullOrEmpty(host) ? _url : host.TrimEnd('/') + uri.PathAndQuery;
        }

        public static UnityWebRequest Get(string _url) { return new UnityWebRequest(_url); }

        private class Operation : AsyncOperation
        {
            internal UnityWebRequest mRequest;

            public override bool isDone { get { return mRequest.isDone; } }
        }

        public AsyncOperation SendWebRequest()
        {
            mTask = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await sClient.GetAsync(mUrl))
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        // On a non-success status the body is dropped and text stays null, unlike
                        // Unity, whose download handler still holds the response body.
                        if (response.IsSuccessStatusCode)
                        {
                            downloadHandler.text = body;
                        }
                        else
                        {
                            error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
            return new Operation { mRequest = this };
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        public void Dispose() { }
    }
}
