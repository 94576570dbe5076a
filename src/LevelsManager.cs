/*
 * Keeps level settings in a ScriptableObject asset loaded from Resources, tracks the current
 * 0-based level in a static field, and stores per-level unlock status and progress in PlayerPrefs.
 * Scenes are named Level1, Level2 and so on, so loading converts between 0-based indexes and
 * 1-based names.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsManager : ScriptableObject {
	private const string LevelsManagerPath = "Resources";
	private const string LevelsManagerAssetName = "LevelsManager";
	private const string LevelsManagerAssetExtension = ".asset";

	private static LevelsManager instance;

	[SerializeField] private bool oneSceneForAllLevels;
	[SerializeField] private int levelsCount;
	[SerializeField] private bool useStars;

	public static LevelsManager Instance
	{
		get {
			if (instance == null)
			{
				instance = Resources.Load<LevelsManager>(LevelsManagerAssetName);
				// With no asset found, a fresh instance with default fields is used: 0 levels, a
				// scene per level and no stars, so HasLevels is false.
				if (instance == null) instance = CreateInstance<LevelsManager>();
			}
			return instance;
		}
	}

	public static bool OneSceneForAllLevels
	{
		get { return Instance.oneSceneForAllLevels; }
		private set { Instance.oneSceneForAllLevels = value; }
	}

	public static int LevelsCount
	{
		get { return Instance.levelsCount; }
		private set { Instance.levelsCount = value; }
	}

	public static bool HasLevels {
		// True only with two or more levels, so the final info panel hides its next-level button
		// in a single-level game.
		get { return Instance.levelsCount > 1; }
	}

	public static bool UseStars
	{
		get { return Instance.useStars; }
		private set { Instance.useStars = value; }
	}

	private static int currentLevel;
	public static int CurrentLevel
	{
		get { return currentLevel; }
		private set { currentLevel = value; }
	}

	/// <summary>
	/// For names containing "Level", CurrentLevel is parsed from levelID after its first five
	/// characters; scene names are 1-based, so "Level7" gives 6; a failed parse or 0 keeps the old value.
	/// </summary>
	public static void LoadLevel(string levelID)
	{ if (levelID.IndexOf("Level") > -1) {
			int level;
			int.TryParse (levelID.Substring (5), out level);
			if (level > 0)
				currentLevel = level - 1;
		}



		LevelLoader.Instance.LoadLevel(levelID);
	}

	public static void LoadGameLevel(int levelID)
	{
		string levelToLoad = string.Empty;

		if (!OneSceneForAllLevels)
		{
			// Index 2 loads scene Level3; in one-scene mode every index loads Level1 and only
			// currentLevel tells the levels apart.
			levelToLoad = "Level" + (levelID + 1);
		}
		else
		{
			levelToLoad = "Level1";
		}

		LevelLoader.Instance.LoadLevel (levelToLoad);

		// Set here directly rather than parsed from the scene name, which one-scene mode needs
		// since every level loads Level1.
		currentLevel = levelID;
    }

    public static bool GetStatus(int levelID)
    {
        string levelName = "levelStatus" + levelID;

        // Status is stored as the strings "true" or "false"; a missing key reads as locked.
        if (PlayerPrefs.GetString(levelName, "false") == "true")
            return true;

        return false;
    }

    // Get the level progress in % (percents)
    public static int GetProgress(int levelID)
    {
        string levelName = "levelProgress" + levelID;
        return PlayerPrefs.GetInt(levelName, 0);
    }

    public static void SetStatus(int levelID, bool unlocked)
    {
        string Status;
        if (unlocked == false)
            Status = "false";
        else
            Status = "true";

        PlayerPrefs.SetString("levelStatus" + levelID, Status);
        PlayerPrefs.Save();
    }

    // Set the progress of level in % (0 - 100)
    public static void SetProgress(int levelID, int progress)
    {
        string levelName = "levelProgress" + levelID;
        PlayerPrefs.SetInt(levelName, progress);
        PlayerPrefs.Save();
    }
}
