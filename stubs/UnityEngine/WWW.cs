// Part of the plain stand-in for the Unity engine: WWW and WWWForm, real HTTP run on a task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Fields for a form POST (application/x-www-form-urlencoded).</summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        /// <summary>Fields are always sent as UTF-8.</summary>
        public void AddField(string fieldName, string value, Encoding e) => AddField(fieldName, value);
    }

    /// <summary>
    /// A GET (or a form POST when a form is given) started at once on a task. isDone turns true
    /// when it ends; error is null when the answer was 2xx, else the failure or "code reason".
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool done;
        byte[] body = new byte[0];
        string errorText;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) errorText = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e)
                {
                    errorText = e.InnerException?.Message ?? e.Message;
                    if (string.IsNullOrEmpty(errorText)) errorText = e.GetType().Name;
                }
                done = true;
            });
        }

        public bool isDone => done;
        public string error => done ? errorText : null;
        public string text => done ? Encoding.UTF8.GetString(body) : "";
    }
}
