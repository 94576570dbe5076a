using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name. An asynchronous load is handed to LevelLoadingProgress, whose loading
/// screen shows its progress.
/// </summary>
public class LevelLoader
{
    private static LevelLoader instance;

    public static LevelLoader Instance
    {
        get
        {
            if (instance == null) instance = new LevelLoader();
            return instance;
        }
    }

    public void LoadLevel(string sceneName, bool async = true)
    {
        if (async) LevelLoadingProgress.async = SceneManager.LoadSceneAsync(sceneName);
        else SceneManager.LoadScene(sceneName);
    }
}
