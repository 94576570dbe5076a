/*
 * Keeps one done-flag per ShortTutorialType value and persists the flags in PlayerPrefs under the
 * prefix plus the enum index. Activators call StartTutorial, which instantiates the matching
 * tutorial prefab and blocks any other start until EndTutorial clears the block and stores the
 * result. A tutorial that is disabled in the settings is marked done on request instead of
 * running.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstExpirienceController : MonoBehaviour {
    private const string tutorialNumber = "TutorialNumber";

    /// <summary>
    /// Indexed by (int)type and sized to the enum's value count, so every index stays in range only
    /// while the enum values run from zero without gaps.
    /// </summary>
    private bool[] _tutorialProgress;

    [System.Serializable]
    public class ShortTutorialSettings
    {
        [HideInInspector]
        public ShortTutorialType type;
        public string name = string.Empty;
        public bool enabled = true;
    }

    [SerializeField]
    public ShortTutorialSettings[] _shortTutorialSettings;

    [SerializeField]
    private List<ShortTutorial> _tutorials;

    /// <summary>
    /// True while a spawned tutorial is running, so only one runs at a time.
    /// </summary>
    bool tutorialExecuted;
    private void Awake()
    {
        int enumCount = System.Enum.GetValues(typeof(ShortTutorialType)).Length;
        _tutorialProgress = new bool[enumCount];

        LoadTutorialProgress();
    }

    public bool StartTutorial(ShortTutorialType type)
    {
        bool result = false;

        if (!tutorialExecuted)
        {
            if (_shortTutorialSettings[(int)type].enabled)
            {
                if (!_tutorialProgress[(int)type])
                {
                    // Takes the first prefab whose Type matches. If none is found, the request
                    // fails without touching progress.
                    ShortTutorial shortTutorial = _tutorials.Find(x => x.Type == type);
                    if (shortTutorial != null)
                    {
                        tutorialExecuted = true;
                        result = true;
                        ShortTutorial st = Instantiate(shortTutorial.gameObject).GetComponent<ShortTutorial>();
                        // The instance gets this controller so it can report back through
                        // EndTutorial.
                        st.FEController = this;
                    }
                    else
                        result = false;
                }
                else
                    result = false;
            }
            else
            {
                // A disabled tutorial counts as done and is saved, so activators that poll
                // GetProgress remove themselves.
                _tutorialProgress[(int)type] = true;
                SaveTutorialProgress();
                result = false;
            }
        }
        else
            result = false;
        return result;
    }

    public void EndTutorial(ShortTutorialType type, bool completed)
    {
        tutorialExecuted = false;
        // Passing completed as false clears the flag, so the tutorial can be offered again.
        _tutorialProgress[(int)type] = completed;
        SaveTutorialProgress();
    }

    private void SaveTutorialProgress()
    {
        for (int i = 0; i < _tutorialProgress.Length; i++)
        {
            int intValue = BoolToInt(_tutorialProgress[i]);
            // Key is prefix plus index, for example index 3 gives TutorialNumber3, and the value
            // is stored as 1 or 0.
            PlayerPrefs.SetInt(string.Format("{0}{1}", tutorialNumber, i), intValue);
        }
    }

    private void LoadTutorialProgress()
    {
        for (int i = 0; i < _tutorialProgress.Length; i++)
        {
            // A missing key reads as 0, so a fresh install starts with nothing done. Any positive
            // value reads as done.
            bool value = IntToBool(PlayerPrefs.GetInt(string.Format("{0}{1}", tutorialNumber, i), 0));
            _tutorialProgress[i] = value;
        }
    }

    private bool IntToBool(int integer)
    {
        if (integer > 0)
            return true;
        else
            return false;
    }

    private int BoolToInt(bool value)
    {
        if (value)
            return 1;
        return 0;
    }

    public bool GetProgress(ShortTutorialType type) {
        return _tutorialProgress[(int)type];
    }
}
