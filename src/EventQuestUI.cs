/*
 * Shows quest start text through a static instance. The text and its panel slide to X 0 over 0.2
 * seconds. After a three-second delay they slide out, the text to 1020 and the panel to -1020.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventQuestUI : MonoBehaviour {

    #region Private Variables
    [SerializeField]
    private Text _textUI;

    [SerializeField]
    private GameObject _panelUI;
    public static EventQuestUI Instance;

    public Text TextUI
    {
        get { return _textUI; }
        set { _textUI = value; }
    }
    #endregion

    #region MonoBehaviour Callbacks
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _textUI.text = "Text UI";
    }
    #endregion

    #region Misc Methods
    public void ShowTextUI(string currentText)
    {
        TextUI.text = currentText;
        LeanTween.moveX(TextUI.GetComponent<RectTransform>(),0,0.2f);
        LeanTween.moveX(TextUI.GetComponent<RectTransform>(), 1020, 0.2f).setDelay(3);

        LeanTween.moveX(_panelUI.GetComponent<RectTransform>(), 0, 0.2f);
        LeanTween.moveX(_panelUI.GetComponent<RectTransform>(), -1020, 0.2f).setDelay(3);
    }
    #endregion
}
