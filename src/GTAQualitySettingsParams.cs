/*
 * Stores a quality choice in PlayerPrefs and applies it. Assigning SavedQualitySetting persists
 * the value and raises OnQualityChanged. AutoQualitySettingSystem subscribes in Start, applies the
 * saved value immediately, and unsubscribes on destroy. A value of 0 means automatic; n > 0
 * selects Unity level n - 1.
 */
using UnityEngine;

public class AutoQualitySettingSystem : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GTAQualitySettingsParams.OnQualityChanged += OnQualityChanged;
        OnQualityChanged(GTAQualitySettingsParams.SavedQualitySetting);
    }
	
    void OnDestroy()
    {
        GTAQualitySettingsParams.OnQualityChanged -= OnQualityChanged;
    }
    void OnQualityChanged(int i)
    {
        // With three levels, 3 maps to level 2 and 5 clamps to 3. Negative values clamp to 0,
        // which means auto.
        i = Mathf.Clamp(i, 0, QualitySettings.names.Length);
        if(i > 0)
            QualitySettings.SetQualityLevel(i - 1);
        else
            DoAutoQualite();
    }

    void DoAutoQualite()
    {
           // Chooses by system memory (below 1500 MB) and core count (below 6), capped by how many
           // levels exist.
           if (SystemInfo.systemMemorySize < 1500 || QualitySettings.names.Length == 1)
            QualitySettings.SetQualityLevel(0);
        else if (SystemInfo.processorCount < 6 || QualitySettings.names.Length <= 2)
            QualitySettings.SetQualityLevel(1);
        else
            QualitySettings.SetQualityLevel(2);
    }
}

public class GTAQualitySettingsParams
{

    const string savedParamName = "QualitySettings";

    /// <summary>
    /// -1 means not yet loaded. The first get reads PlayerPrefs, which defaults to 0 (auto).
    /// </summary>
    private static int _savedQualitySetting = -1;


    public static int SavedQualitySetting
    {
        get
        {
            if (_savedQualitySetting < 0)
                _savedQualitySetting = PlayerPrefs.GetInt(savedParamName, 0);
            return _savedQualitySetting;
        }
        set
        {
            PlayerPrefs.SetInt(savedParamName, value);
            _savedQualitySetting = value;
			if (OnQualityChanged != null)
			OnQualityChanged(value);
        }
    }
	public static event System.Action<int> OnQualityChanged;
}
