// Stand-in for Unity's WWW, WWWForm and UnityWebRequest: real HTTP through one HttpClient, done when the answer is in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        volatile bool done;
        volatile string body = "";
        volatile string err;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

        WWW(string url, HttpContent content)
        {
            this.url = url;
            Task.Run(async () =>
            {
                Reply r = await Send(url, content, 0);
                body = r.body;
                err = r.networkError ?? (r.code >= 400 ? r.code + " " + r.reason : null);
                done = true;
            });
        }

        public string url { get; }
        public bool isDone => done;
        public string text => done ? body : "";
        public string error => done ? err : null;
        public override bool keepWaiting => !done;

        internal sealed class Reply
        {
            public int code;
            public string reason;
            public string body = "";
            public string networkError;
        }

        // GET when content is null, POST otherwise; timeoutSeconds 0 = none. Runs off the main thread, touches no game object.
        internal static async Task<Reply> Send(string url, HttpContent content, int timeoutSeconds)
        {
            var reply = new Reply();
            using var cts = timeoutSeconds > 0 ? new CancellationTokenSource(timeoutSeconds * 1000) : new CancellationTokenSource();
            try
            {
                using var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
                using HttpResponseMessage response = await client.SendAsync(request, cts.Token);
                reply.code = (int)response.StatusCode;
                reply.reason = response.ReasonPhrase;
                reply.body = await response.Content.ReadAsStringAsync(cts.Token);
            }
            catch (OperationCanceledException) { reply.networkError = "Request timeout"; }
            catch (Exception) { reply.networkError = "Cannot connect to destination host"; }
            return reply;
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal volatile string body = "";

        public string text => body;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        readonly string url;
        readonly string postData;
        volatile string err;
        volatile bool networkError, httpError;

        UnityWebRequest(string url, string postData)
        {
            this.url = url;
            this.postData = postData;
        }

        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, postData);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public int timeout { get; set; }
        public string error => err;
        public bool isNetworkError => networkError;
        public bool isHttpError => httpError;

        /// <summary>
        /// Each call starts a new send of the same request in this stub, while Unity throws when a
        /// UnityWebRequest that was already sent is sent again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var content = new StringContent(WebUtility.UrlEncode(postData), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            int seconds = timeout;
            Task.Run(async () =>
            {
                WWW.Reply r = await WWW.Send(url, content, seconds);
                downloadHandler.body = r.body;
                networkError = r.networkError != null;
                httpError = r.networkError == null && r.code >= 400;
                err = r.networkError ?? (httpError ? "HTTP/1.1 " + r.code + " " + r.reason : null);
                Host.Post(() => op.isDone = true);
            });
            return op;
        }
    }
}
