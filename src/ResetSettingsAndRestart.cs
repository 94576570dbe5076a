/*
 * Button that disables itself, deletes and saves all PlayerPrefs, then loads Level1. Disabling it
 * first blocks repeat clicks while the level loads.
 */
using UnityEngine;

public class ResetSettingsAndRestart : MonoBehaviour
{

    // Use this for initialization
    public void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }
    public void OnClick()
    {
        GetComponent<UnityEngine.UI.Button>().interactable = false;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        LevelsManager.LoadLevel("Level1");
    }

}
