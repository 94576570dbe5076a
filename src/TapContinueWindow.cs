using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Freezes game time while this window exists and restores it on close. The first instance becomes
/// the static Instance; later ones still pause.
/// </summary>
public class TapContinueWindow : MonoBehaviour {
    //-----------------------------------------------------
    public static TapContinueWindow Instance;
    public Text countAid;
    public Text countEnergy;
    //-----------------------------------------------------
    void Awake() {
        if (!Instance) {
            Instance = this;
        }
        Time.timeScale = 0;
    }

    public void ClosePanel() {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
