/*
 * Button handler that stops the backlight pulse, then opens one panel with pause and closes
 * another without pause.
 */
using UnityEngine;

public class ShowPanel : MonoBehaviour {

    public GameObject showPanel;
    public GameObject hidePanel;
    public float timeScaleTarget = 1f;

	// Use this for initialization
	void Start () {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Click);
	}

    void Click()
    {
        if (BacklightCharacterPanel.Instance)
            BacklightCharacterPanel.Instance.StopLevelUp();
        if (showPanel)
        {
            MediatorUnityAnalytics.ClickButton("open_char_panel");
            showPanel.SetActive(true);
            AppInfo.Instance.Pause = true;
        }

        // Runs after the show branch, so with both panels set the game ends unpaused.
        if (hidePanel)
        {
            MediatorUnityAnalytics.ClickButton("close_char_panel");
            AppInfo.Instance.Pause = false;
            hidePanel.SetActive(false);
        }
    }
}
