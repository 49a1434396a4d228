// Stand-in for the Unity engine: WWW and WWWForm, real HTTP over HttpClient (proxy from HttpClient.DefaultProxy or the proxy environment variables)
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Nothing adds fields to a form here: one is posted with an empty body.
    public class WWWForm
    {
    }

    // The request runs on a worker; the game polls isDone each frame.
    public class WWW : IDisposable
    {
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Task work;
        private volatile bool done;
        private string m_Error;
        private byte[] m_Bytes = new byte[0];

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form != null ? new byte[0] : null)
        {
        }

        private WWW(string url, byte[] postData)
        {
            work = Task.Run(() => Fetch(url, postData));
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? m_Error : null; } }
        public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return done ? m_Bytes.Length : 0; } }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        private async Task Fetch(string url, byte[] postData)
        {
            try
            {
                Uri uri = new Uri(url);
                using (var handler = new HttpClientHandler { Proxy = ProxyFor(uri), UseProxy = true })
                using (var client = new HttpClient(handler))
                {
                    HttpResponseMessage response;
                    if (postData != null)
                    {
                        var content = new ByteArrayContent(postData);
                        content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        response = await client.PostAsync(uri, content, cancel.Token);
                    }
                    else
                    {
                        response = await client.GetAsync(uri, cancel.Token);
                    }
                    using (response)
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
                m_Bytes = new byte[0];
            }
            done = true;
        }

        // Proxy variables are read at each request (a test may set them late), else HttpClient.DefaultProxy.
        private static IWebProxy ProxyFor(Uri uri)
        {
            string noProxy = Env("no_proxy");
            if (noProxy != null)
            {
                foreach (string host in noProxy.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    if (host == "*" || uri.Host.EndsWith(host.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                    {
                        return null;
                    }
                }
            }
            string proxy = (uri.Scheme == "https" ? Env("https_proxy") : Env("http_proxy")) ?? Env("all_proxy");
            return proxy != null ? new WebProxy(proxy) : HttpClient.DefaultProxy;
        }

        private static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name) ?? Environment.GetEnvironmentVariable(name.ToUpperInvariant());
            return string.IsNullOrEmpty(v) ? null : v;
        }
    }
}
