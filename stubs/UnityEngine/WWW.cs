// Stand-in for Unity's legacy UnityEngine.WWW and WWWForm, written for this project: requests are
// handed on to HttpClient in the background; a WWW is yielded in coroutines (it is an IEnumerator
// that keeps waiting until the reply is in). Requests aimed at the game's servers go to the base in
// the setting GAME_SERVER_URL (see StandIn.Net).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        static readonly HttpClient Client = new HttpClient();

        volatile bool done;
        byte[] reply = Array.Empty<byte>();

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Send(postData, headers));
        }

        public string url { get; }
        public bool isDone => done;
        /// <summary>
        /// Progress jumps from 0 straight to 1 once the reply is complete, whereas Unity's WWW
        /// reports fractions in between as data arrives.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error { get; private set; }
        public byte[] bytes => done ? reply : Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        async Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, StandIn.Net.Redirect(url));
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                {
                    if (h.Key == "Content-Type" && request.Content != null)
                    {
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using HttpResponseMessage response = await Client.SendAsync(request);
                reply = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !done;
        void IEnumerator.Reset() { }
    }

    public class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();
        readonly List<(string name, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();
        readonly string boundary = Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            bool png = contents != null && contents.Length >= 8 && contents[0] == 137 && contents[1] == 80 && contents[2] == 78 && contents[3] == 71;
            files.Add((fieldName, contents ?? Array.Empty<byte>(), fileName ?? "file.dat", mimeType ?? (png ? "image/png" : "application/octet-stream")));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary,
        };

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    List<string> pairs = fields.ConvertAll(f => WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(f.value));
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                MemoryStream body = new MemoryStream();
                void Write(string s) => body.Write(Encoding.UTF8.GetBytes(s));
                foreach ((string name, string value) in fields)
                {
                    Write($"--{boundary}\r\nContent-Disposition: form-data; name=\"{name}\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n{value}\r\n");
                }
                foreach ((string name, byte[] contents, string fileName, string mimeType) in files)
                {
                    Write($"--{boundary}\r\nContent-Disposition: form-data; name=\"{name}\"; filename=\"{fileName}\"\r\nContent-Type: {mimeType}\r\n\r\n");
                    body.Write(contents);
                    Write("\r\n");
                }
                Write($"--{boundary}--\r\n");
                return body.ToArray();
            }
        }
    }
}

namespace StandIn
{
    // The game names its servers by TEST-NET addresses (203.0.113.x); with GAME_SERVER_URL set,
    // a request to any of them goes to that base instead, its path and query kept.
    internal static class Net
    {
        public static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.Host.StartsWith("203.0.113."))
            {
                return url;
            }
            return server.TrimEnd('/') + uri.PathAndQuery;
        }
    }
}
