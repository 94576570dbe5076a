/*
 * Keeps a running text log as one string and mirrors it to LogFile.txt under the persistent data
 * path. Awake registers the static instance and loads any saved text. Every AddEntry overload
 * skips an empty entry, appends a newline plus the entry, and rewrites the whole file. The entry
 * can be wrapped in rich-text color tags or prefixed by a localized speaker name. Readers such as
 * the log window take the text through Log.
 */
using System.IO;
using UnityEngine;

public class QuestLogSystem : MonoBehaviour
{
    private static QuestLogSystem _instance;
    private string _log = string.Empty;
    private string _logPath = string.Empty;

    [SerializeField]
    private bool _useNames;

    public string Log
    {
        get { return _log; }
    }

    public static QuestLogSystem Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _logPath = Application.persistentDataPath + "/LogFile.txt";
        // Other components reading Instance must run after this Awake; if a later instance wakes,
        // it replaces this one.
        _instance = this;
        LoadLog();
    }

    public void AddEntry(string entry)
    {
        if (entry.Equals(string.Empty))
            return;

        // The newline comes before the entry, so the first entry on an empty log yields "\nentry".
        _log = string.Format("{0}{1}{2}", _log, "\n", entry);
        SaveLog();
    }

    public void AddEntry(string entry, Color color)
    {
        if (entry.Equals(string.Empty))
            return;

        string colorInHex = ColorToHex(color);
        _log = string.Format("{0}{1}<color={2}>{3}</color>", _log, "\n", colorInHex, entry);
        SaveLog();
    }

    public void AddEntry(string entry, string speakerName)
    {
        if (entry.Equals(string.Empty))
            return;
        if (!_useNames)
        {
            _log = string.Format("{0}{1}{2}", _log, "\n", entry);
            SaveLog();
        }
        else
        {
            _log = string.Format("{0}{1}{2}: {3}", _log, "\n", XLocalization.Get(speakerName), entry);
            SaveLog();
        }
    }

    public void AddEntry(string entry, Color color, string speakerName, Color speakerColor)
    {
        if (entry.Equals(string.Empty))
            return;

        string colorInHex = ColorToHex(color);
        string speakerColorInHex = ColorToHex(speakerColor);

        if (!_useNames)
        {
            _log = string.Format("{0}{1}<color={2}>{3}</color>", _log, "\n", colorInHex, entry);
            SaveLog();
        }
        else
        {
            _log = string.Format("{0}{1}<color={2}>{3}:</color> <color={4}>{5}</color>",
                                 _log, "\n", speakerColorInHex, XLocalization.Get(speakerName), colorInHex, entry);
            SaveLog();
        }
    }

    private string ComponentToHex(float component)
    {
        // Scales a 0–1 channel to an integer, truncating, and pads it to two hex digits: 0.5 gives
        // 127 and "7F", while 0.02 gives 5 and "05".
        string hex = ((int)(255 * component)).ToString("X");
        return hex.Length == 1 ? "0" + hex : hex;
    }

    private string ColorToHex(Color color)
    {
        // Alpha is left out; only red, green and blue are written after the "#".
        return "#" + ComponentToHex(color.r) +
               ComponentToHex(color.g) +
               ComponentToHex(color.b);
    }

    private void SaveLog()
    {
        // The whole file is rewritten on every entry, so the disk work grows with the log length.
        File.WriteAllText(_logPath, _log);
    }

    private void LoadLog()
    {
        if (File.Exists(_logPath))
            _log = File.ReadAllText(_logPath);
        else
            _log = string.Empty;
    }

    /// <summary>
    /// Runs from the component's context menu in the editor. It empties the file on disk, while
    /// _log keeps its text until the next load.
    /// </summary>
    [ContextMenu("ClearLog")]
    private void ClearLog()
    {
        string path = Application.persistentDataPath + "/LogFile.txt";
        File.WriteAllText(path, string.Empty);
    }
}
