// Stand-in for Unity's WWW/WWWForm and the Android bridge classes (Unity engine). There is no network: a WWW
// prints "www: URL" and finishes with the error "no network". No Android runtime: Java calls are printed and
// answer their type's default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Starts empty and nothing fills it, whereas Unity's WWWForm.headers carries the form's
        /// Content-Type.
        /// </summary>
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// The bytes are never sent: the field holds only the text "&lt;N bytes&gt;" (3 bytes give
        /// "&lt;3 bytes&gt;"), where Unity builds a multipart form with the real data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, "<" + contents.Length + " bytes>"); }
        /// <summary>
        /// fileName and mimeType are ignored.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Always URL-encoded pairs such as "a=1&b=2", even after AddBinaryData, where
                // Unity switches to a multipart body.
                foreach (var f in fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value)); }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            EngineLoop.Log("www: " + url + (postData != null && postData.Length > 0 ? " " + Encoding.UTF8.GetString(postData) : ""));
        }
        public string url { get { return m_Url; } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
        public override bool keepWaiting { get { return false; } }
        /// <summary>
        /// Leaves the texture untouched, where Unity loads the downloaded image into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { EngineLoop.Log("android: " + className + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { EngineLoop.Log("android: " + className + "." + methodName); return Default<T>(); }
        public void CallStatic(string methodName, params object[] args) { EngineLoop.Log("android: " + className + "." + methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { EngineLoop.Log("android: " + className + "." + methodName); return Default<T>(); }
        /// <summary>
        /// Java fields are not kept: Get and GetStatic give the default, and Set and SetStatic do
        /// nothing.
        /// </summary>
        public T Get<T>(string fieldName) { return Default<T>(); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return Default<T>(); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }

        static T Default<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            // A Java object result is never null here but a new object named after the C# type,
            // where Unity gives null for a null Java reference.
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(typeof(T).Name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public static class Handheld
    {
        public static void Vibrate() { EngineLoop.Log("vibrate"); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json writes public fields and public properties and skips private
        /// [SerializeField] fields, whereas Unity's JsonUtility writes public and [SerializeField]
        /// fields but no properties.
        /// </summary>
        public static string ToJson(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }); }
        public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public string error { get { return "no network"; } }
        public bool isNetworkError { get { return true; } }
        public bool isHttpError { get { return false; } }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
        /// <summary>
        /// The operation is already complete when returned, so a coroutine yielding on it resumes
        /// at once, and error still reads "no network".
        /// </summary>
        public AsyncOperation SendWebRequest() { EngineLoop.Log("www: " + url); AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
        public void Dispose() { }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    /// <summary>Unity Analytics: each event is printed as "analytics: NAME {k: v, ...}".</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder sb = new StringBuilder("analytics: ").Append(customEventName);
            if (eventData != null && eventData.Count > 0)
            {
                sb.Append(" {");
                bool first = true;
                foreach (var kv in eventData) { if (!first) sb.Append(", "); first = false; sb.Append(kv.Key).Append(": ").Append(kv.Value); }
                sb.Append('}');
            }
            EngineLoop.Log(sb.ToString());
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency) { return CustomEvent("transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } }); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    /// <summary>Unity Ads: nothing is ready on this machine.</summary>
    public static class Advertisement
    {
        public static bool isInitialized { get { return false; } }
        public static bool isSupported { get { return false; } }
        public static void Initialize(string gameId) { }
        public static void Initialize(string gameId, bool testMode) { }
        public static bool IsReady() { return false; }
        public static bool IsReady(string placementId) { return false; }
        public static void Show() { }
        public static void Show(string placementId) { }
        public static void Show(string placementId, ShowOptions showOptions) { if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed); }
    }
}
