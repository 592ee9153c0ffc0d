// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient. The SERVER_URL setting names
// the one origin that stands in for every host the code names (path and query kept); unset, requests go
// where the code says.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            var target = Redirect(url);
            task = Task.Run(async () =>
            {
                try
                {
                    using (var reply = form == null ? await client.GetAsync(target)
                        : await client.PostAsync(target, new FormUrlEncodedContent(form.fields)))
                    {
                        body = await reply.Content.ReadAsByteArrayAsync();
                        if (!reply.IsSuccessStatusCode) failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
            });
        }

        internal static string Redirect(string url)
        {
            var origin = Environment.GetEnvironmentVariable("SERVER_URL");
            if (string.IsNullOrEmpty(origin) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            return origin.TrimEnd('/') + uri.PathAndQuery;
        }

        // Blocks until the reply is in (the frame loop waits for it, see Engine).
        internal void Wait() => task.Wait();

        public string error { get { Wait(); return failure; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(body); } }

        public Texture2D texture
        {
            get
            {
                Wait();
                var t = new Texture2D { bytes = body };
                // A PNG states its size in its header; the pixels are not decoded.
                if (body.Length >= 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G')
                {
                    t.width = body[16] << 24 | body[17] << 16 | body[18] << 8 | body[19];
                    t.height = body[20] << 24 | body[21] << 16 | body[22] << 8 | body[23];
                }
                return t;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        // Nothing native is held here; the reply is read in full when it comes.
        public void Dispose() { }
    }
}
