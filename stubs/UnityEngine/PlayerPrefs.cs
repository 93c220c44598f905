// Stand-in for the Unity engine's PlayerPrefs and WWW. PlayerPrefs are kept in PlayerPrefs.txt in the
// current folder, so progress and saved maps survive a restart. WWW makes its HTTP request at once with
// HttpClient, which honours the standard http_proxy setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        // Reads the file again, as a fresh start of the program would.
        public static void Reload()
        {
            values = File.Exists(FileName)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName))
                : new Dictionary<string, JsonElement>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(FileName, JsonSerializer.Serialize(Values)); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // The request is made at once: a GET, or a form POST. error is null on success, else the status or
    // the failure.
    public class WWW
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                    using (HttpResponseMessage response = client.Send(request))
                    {
                        text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is System.Threading.Tasks.TaskCanceledException)
            {
                error = ex.Message;
            }
        }
    }
}
