// Stand-in for UnityEngine.WWW (Unity engine): every request is recorded in WWW.requests and nothing is sent; it is done at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly List<WWW> s_Requests = new List<WWW>();

        // Every request made since boot (not a Unity member: a test reads what the game would have sent).
        public static IList<WWW> requests { get { return s_Requests.AsReadOnly(); } }
        internal static void ResetAll() { s_Requests.Clear(); }

        public WWW(string url, byte[] postData) { Record(url, postData); }

        void Record(string u, byte[] post)
        {
            url = u;
            postData = post;
            s_Requests.Add(this);
        }

        public string url { get; private set; }
        public byte[] postData { get; private set; }

        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}
