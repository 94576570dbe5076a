using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the text of Key in the current language into the Text on the same object. It does so in
/// Start, after the menus' Awake has chosen the language, and again whenever LoadKey is called
/// (AutoReplaceUserLocKey calls it after changing Key).
/// </summary>
public class XLocalize : MonoBehaviour
{
    public string Key;

    void Start()
    {
        LoadKey();
    }

    /// <summary>
    /// An empty Key leaves the text as it is.
    /// </summary>
    public void LoadKey()
    {
        if (string.IsNullOrEmpty(Key))
            return;

        Text text = GetComponent<Text>();
        if (text != null)
            text.text = XLocalization.Get(Key);
    }
}
