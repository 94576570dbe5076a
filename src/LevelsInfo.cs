/*
 * Copies the level settings into static fields so other scripts can read them after Start, and
 * spawns one Level button per level unless a custom grid is used. Per-level unlock status and star
 * progress are kept in PlayerPrefs. Level scenes load asynchronously, and the AsyncOperation is
 * handed to a fresh LevelLoadingProgress object. Index 0 loads the first scene in the build; other
 * levels load scenes named "Level" plus their number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsInfo : MonoBehaviour
{
    [Tooltip("Are there any levels in the game")]
    public bool hasLevels;   

    [Tooltip("At all levels is the same scene")]
    public bool onlyOneLvlsScene;
    static bool OnlyOneLvlsScene;

    [Tooltip("Are there any levels in the game")]
    public static bool HasLevels;    

    [Tooltip("How many levels in total in the game")]    
    public int levelsCount;
    public static int LevelsCount;

    public bool customLevelsGrid;

    [Tooltip("Display a star progress on level buttons")]
    public bool useStars;
    public static bool UseStars;

    public Level buttonPrefab;
    public GameObject container;
    static int currentLevel;
    static LevelsInfo inst;

    void Start()
    {
        inst = this;             

        LevelsCount = levelsCount;
        HasLevels = hasLevels;

        // With separate scenes per level, the count is checked against the build list. For
        // example, 10 levels with 5 scenes in the build gives 10 > 6, so the count is cut to 4.
        if (!onlyOneLvlsScene && LevelsCount > SceneManager.sceneCountInBuildSettings + 1)
        {
            Debug.LogError("ERROR: 'LevelsCount > Application.levelCount + 1'");
            LevelsCount = levelsCount = SceneManager.sceneCountInBuildSettings - 1;
        }

        OnlyOneLvlsScene = onlyOneLvlsScene;
        UseStars = useStars;

        if (!customLevelsGrid)
            SetupGrid();
    }

    private void SetupGrid()
    {
        // Set on the prefab before cloning so that every copy inherits the setting.
        buttonPrefab.useStars = useStars;
        for (int i = 1; i <= levelsCount; i++)
        {
            Level button = Instantiate(buttonPrefab);
            button.transform.SetParent(container.transform, false);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.name = "level" + i;
            button.levelID = i;
        }
    }

    // Get level status
    public static bool GetStatus(int levelID)
    {
        string levelStatusID = "levelStatus" + levelID;
        // Status is stored as the strings "true" or "false"; an absent key reads as "false", so
        // unsaved levels stay locked.
        if (PlayerPrefs.GetString(levelStatusID, "false") == "true") return true;
        else return false;
    }

    // Get level progress
    public static int GetProgress(int levelID)
    {
        string levelProgressID = "levelProgress" + levelID;
        return PlayerPrefs.GetInt(levelProgressID, 0);
    }

    // Set level status
    public static void SetStatus(int levelID, bool unlocked)
    {
        string prefStatus = !unlocked ? "false" : "true";
        PlayerPrefs.SetString("levelStatus" + levelID, prefStatus);
        // Save writes to disk at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    // Set level progress
    public static void SetProgress(int levelID, int progress)
    {
        PlayerPrefs.SetInt("levelProgress" + levelID, progress);
        PlayerPrefs.Save();
    }


	public static int GetCurrentLevel()
    {
		if(OnlyOneLvlsScene)
			return currentLevel;
        int res;
        // Reads the number after the first five characters of the active scene name, so "Level12"
        // gives 12; TryParse leaves 0 if the rest is not a number.
        int.TryParse(SceneManager.GetActiveScene().name.Substring(5), out res);
        return res;
    }

	public static void LoadLevel(int level_index)
    {
		// Remembered for GetCurrentLevel, which in single-scene mode cannot read the level from
		// the scene name.
		currentLevel = level_index;
		AsyncOperation async;
		if(level_index == 0)
			async = SceneManager.LoadSceneAsync(0);
		else if(OnlyOneLvlsScene)
			async = SceneManager.LoadSceneAsync("Level1");
		else
			async = SceneManager.LoadSceneAsync("Level" + level_index);

		LevelLoadingProgress.async = async;
		GameObject progressHolder = new GameObject();
		progressHolder.AddComponent<LevelLoadingProgress>();
	}

} // END
