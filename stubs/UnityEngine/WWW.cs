// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): every request is recorded in WWW.requests and nothing is sent; it is done at once with empty text and no error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, byte[]>> m_Binary = new List<KeyValuePair<string, byte[]>>();
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Binary.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_Headers["Content-Type"] = "multipart/form-data";
        }

        public Dictionary<string, string> headers { get { return new Dictionary<string, string>(m_Headers); } }

        // The recorded form fields (not a Unity member: lets a test read what the game sent).
        public IList<KeyValuePair<string, string>> fields { get { return m_Fields.AsReadOnly(); } }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var kv in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
                }
                foreach (var kv in m_Binary)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Convert.ToBase64String(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly List<WWW> s_Requests = new List<WWW>();

        // Every request made since boot (not a Unity member: a test reads what the game would have sent).
        public static IList<WWW> requests { get { return s_Requests.AsReadOnly(); } }
        internal static void ResetAll() { s_Requests.Clear(); }

        public WWW(string url) { Record(url, null, null, null); }
        public WWW(string url, WWWForm form) { Record(url, form, form != null ? form.data : null, form != null ? form.headers : null); }
        public WWW(string url, byte[] postData) { Record(url, null, postData, null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Record(url, null, postData, headers); }

        void Record(string u, WWWForm f, byte[] post, Dictionary<string, string> h)
        {
            url = u;
            form = f;
            postData = post;
            requestHeaders = h ?? new Dictionary<string, string>();
            s_Requests.Add(this);
        }

        public string url { get; private set; }
        public WWWForm form { get; private set; }
        public byte[] postData { get; private set; }
        public Dictionary<string, string> requestHeaders { get; private set; }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 1f; } }
        public int bytesDownloaded { get { return 0; } }
        public string error { get { return null; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip audioClip { get { return new AudioClip(); } }
        public AudioClip GetAudioClip() { return new AudioClip(); }
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip(); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip(); }
        public void LoadImageIntoTexture(Texture2D tex) { }
        public ThreadPriority threadPriority { get; set; }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }

        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s); }
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }
}
