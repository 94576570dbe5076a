/*
 * Singleton UI that shows a localized tutorial message and a fill-based progress image. The
 * image's sprite changes to _doneSprite when the fill is exactly 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    [SerializeField] private Text _tutorialMessage;
    [SerializeField] private Image _progressImage;

    [SerializeField] private Sprite _progressingSprite;
    [SerializeField] private Sprite _doneSprite;


    private static TutorialUI _instance;
    public static TutorialUI Instance { get { return _instance; } }

    private void Awake()
    {
        // The first instance to wake keeps the slot. Later instances still run but cannot be
        // reached through Instance.
        if (_instance == null)
            _instance = this;

        _progressImage.fillAmount = 0;
    }

    public void SetMessage(string message)
    {
        _tutorialMessage.text = XLocalization.Get(message);
    }

    public void SetProgress(float _amount)
    {
        if (_progressImage != null)
        {
            // Image clamps fillAmount to the range 0 to 1, so any amount of 1 or more shows the
            // done sprite, and negative amounts show an empty bar.
            _progressImage.fillAmount = _amount;

            if (_progressImage.fillAmount == 1)
                _progressImage.sprite = _doneSprite;
            else
                _progressImage.sprite = _progressingSprite;
        }
    }
}
