// Stand-in for Unity's WWW, WWWForm and AssetBundle (UnityEngine): real HTTP(S) through HttpClient, run as a task the coroutines wait on;
// "inproc:" URLs (the setting "server.url" the game-server stand-in sets) are answered by that stand-in in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        // For the SDK stand-ins that record what they are sent (the Facebook Graph posts).
        internal IEnumerable<KeyValuePair<string, string>> Fields => fields;
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class WWW : IDisposable
    {
        // The game's own server as written in the code; the "server.url" setting points it elsewhere.
        const string GameServer = "https://game-server.example";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        // The server stand-in (stubs/GameServer) for "inproc:" URLs: path and body in, HTTP status and body out.
        public static Func<string, byte[], (int status, byte[] body)> InProcess;

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        byte[] result = new byte[0];
        string failure;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            task = Fetch(Rewrite(url), postData, headers);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public bool isDone => task.IsCompleted;
        public string error => isDone ? failure : null;
        public string text => isDone ? Encoding.UTF8.GetString(result) : "";

        // No image decoding: a downloaded picture is a blank texture.
        public Texture2D texture => new Texture2D(isDone && failure == null ? 8 : 2, isDone && failure == null ? 8 : 2);

        // Bundles of Unity art cannot be read here.
        public AssetBundle assetBundle => null;

        static string Rewrite(string url)
        {
            string server = Engine.Setting("server.url", null);
            if (!string.IsNullOrEmpty(server) && url != null && url.StartsWith(GameServer, StringComparison.OrdinalIgnoreCase))
                return server.TrimEnd('/') + url.Substring(GameServer.Length);
            return url;
        }

        async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (target == null || !Uri.TryCreate(target, UriKind.Absolute, out Uri uri))
                    throw new ArgumentException("Invalid URL");
                if (uri.Scheme == "inproc" && InProcess != null)
                {
                    var (status, body) = InProcess(uri.AbsolutePath, postData);
                    result = body;
                    if (status != 200) failure = status + " " + (System.Net.HttpStatusCode)status;
                    return;
                }
                if (uri.IsFile)
                {
                    result = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    return;
                }
                if (uri.Scheme != "http" && uri.Scheme != "https") throw new ArgumentException("Unsupported protocol");
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        else
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    result = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e is OperationCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
