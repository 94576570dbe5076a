// Stand-in for UnityEngine.Application, Screen and SystemInfo (Unity engine): the player as the host runs it.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Settable here and Android by default, whereas Unity's platform is read-only and reports
        /// the player actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// Always false here, unlike Unity, which gives true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = 30;
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string identifier { get; set; } = "com.company.game";
        public static string bundleIdentifier { get { return identifier; } }
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// A fixed text, where Unity gives the engine's version number.
        /// </summary>
        public static string unityVersion { get { return "stand-in"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        /// <summary>
        /// Each process gets a fresh folder under the system temp path, keyed by process id, so
        /// saved data does not survive a restart, unlike Unity's fixed per-app folder.
        /// </summary>
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int levelCount { get { return SceneManagement.SceneManager.sceneCountInBuildSettings; } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        static string Dir(string name)
        {
            string d = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId, name);
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>
        /// Only logs the address, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.Log("open url: " + url); }
        public static void Quit() { EngineLoop.Quit(); }
        /// <summary>
        /// Only logs the file name and writes no image, unlike Unity, which saves a screenshot to
        /// that file.
        /// </summary>
        public static void CaptureScreenshot(string filename) { EngineLoop.Log("screenshot: " + filename); }
        public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            // No advertising identifier on this machine.
            return false;
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 2048;
        public static int processorCount { get; set; } = 4;
        public static int graphicsMemorySize { get; set; } = 512;
        public static string deviceUniqueIdentifier { get { return "host-device"; } }
        public static string deviceModel { get { return "host"; } }
        public static string operatingSystem { get { return "host"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
}
