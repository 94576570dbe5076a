/*
 * Makes every child Image and Text, including inactive ones, fully transparent while
 * Time.timeScale is exactly 0. Otherwise it restores the colours they had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeSkaleHider : MonoBehaviour
{
    private Image[] _images = new Image[0];
    private Text[] _texts = new Text[0];
    private Color[] _imageColors = new Color[0];
    private Color[] _textColors = new Color[0];

    private void Awake()
    {
        // The colours are captured only once, here, so Show overwrites any later colour change on
        // these elements every frame.
        _images = GetComponentsInChildren<Image>(true);
        _texts = GetComponentsInChildren<Text>(true);

        _imageColors = new Color[_images.Length];
        _textColors = new Color[_texts.Length];

        for (int i = 0; i < _images.Length; i++)
        {
            _imageColors[i] = _images[i].color;
        }

        for (int i = 0; i < _texts.Length; i++)
        {
            _textColors[i] = _texts[i].color;
        }
    }

    void Update()
    {
        // This is an exact comparison, so any non-zero timeScale, even 0.01, shows the elements.
        if (Time.timeScale == 0f)
            Hide();
        else
            Show();
    }

    private void Hide()
    {
        for (int i = 0; i < _images.Length; i++)
        {
            // Alpha 0 hides the graphic without disabling it.
            _images[i].color = new Color(0, 0, 0, 0);
        }
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].color = new Color(0, 0, 0, 0);
        }
    }

    private void Show()
    {
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].color = _imageColors[i];
        }

        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].color = _textColors[i];
        }
    }
}
