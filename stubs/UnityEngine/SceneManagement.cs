// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are not written; loading one prints
// "load scene: NAME" at the end of the frame, destroys every object not kept by DontDestroyOnLoad and makes
// NAME the active scene. The build list is settable (the host's "set SceneManager.buildScenes [..]").
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name ?? ""; } }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public int buildIndex { get { return SceneManager.buildScenes.IndexOf(name); } }
        public bool isLoaded { get { return m_Name != null && m_Name == SceneManager.GetActiveScene().m_Name; } }
        public bool IsValid() { return m_Name != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { return isLoaded ? EngineLoop.SceneRoots().ToArray() : new GameObject[0]; }
        public override string ToString() { return name; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>The scenes in the build settings, by index.</summary>
        public static List<string> buildScenes = new List<string> { "Menu" };
        static string active = "Menu";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Fixed at 1 in this stub; Unity counts every loaded scene, additive ones included.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return buildScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(active); }
        /// <summary>
        /// Ignores the index and gives the active scene.
        /// </summary>
        public static Scene GetSceneAt(int index) { return GetActiveScene(); }
        public static Scene GetSceneByName(string name) { return name == active ? GetActiveScene() : new Scene(); }
        public static Scene GetSceneByBuildIndex(int index) { return index >= 0 && index < buildScenes.Count ? new Scene(buildScenes[index]) : new Scene(); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored, so Additive also replaces the scene. Unity keeps the scenes already
        /// loaded in Additive mode.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.LoadScene(sceneName, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.LoadScene(sceneName, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

        static string NameOf(int index)
        {
            if (index < 0 || index >= buildScenes.Count)
                throw new ArgumentException("Scene with build index " + index + " is not in the build settings");
            return buildScenes[index];
        }

        internal static void SetActive(string name)
        {
            Scene old = GetActiveScene();
            active = name;
            if (sceneUnloaded != null) sceneUnloaded(old);
            if (activeSceneChanged != null) activeSceneChanged(old, GetActiveScene());
        }

        /// <summary>Raised by the host once the loaded scene is laid out and awake.</summary>
        public static void RaiseSceneLoaded()
        {
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
