using System;
using UnityEngine;

/// <summary>
/// Application-wide settings asset loaded from Resources, like Shop; if missing, an in-memory
/// instance with empty settings is used.
/// </summary>
public class AppInfo : ScriptableObject
{
    private const string AppInfoAssetName = "AppInfo";
    private const string PlayerNameKey = "PlayerName";

    private static AppInfo instance;

    public string AppUrl;
    public string AccountUrl;
    public string FacebookPublicUrl;
    public string[] notifications;
    public string[] sharingKeywords;
    public SystemLanguage DefaultLanguage = SystemLanguage.English;
    public bool proVersion;

    public static AppInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<AppInfo>(AppInfoAssetName);
                if (instance == null) instance = CreateInstance<AppInfo>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Freezes the game (time scale 0) while a window asks for it and resumes it at normal speed.
    /// </summary>
    public bool Pause
    {
        set { Time.timeScale = value ? 0f : 1f; }
    }

    public string PlayerName
    {
        get { return PlayerPrefs.GetString(PlayerNameKey, "Player"); }
        set
        {
            PlayerPrefs.SetString(PlayerNameKey, value);
            PlayerPrefs.Save();
        }
    }
}
