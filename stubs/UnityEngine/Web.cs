// Part of the plain stand-in for the Unity engine: WWW and WWWForm over HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? throw new ArgumentNullException("s")));
        public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
    }

    // The request runs on a background task; isDone waits for it, so a run gives the same frames every time.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] body = new byte[0];
        string err;

        public WWW(string url, WWWForm form)
        {
            var content = new FormUrlEncodedContent(form.fields);
            task = Task.Run(() => Fetch(() => http.PostAsync(url, content)));
        }
        async Task Fetch(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                using var r = await send().ConfigureAwait(false);
                body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
        }

        public bool isDone { get { task.Wait(); return true; } }
        public string error { get { task.Wait(); return err; } }
        public string text { get { task.Wait(); return new UTF8Encoding(false).GetString(body).TrimStart('\uFEFF'); } }
        public void Dispose() { }
    }
}
