using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the Image on this object flash while the component lives: its alpha pulses between 0
/// and the alpha it had, about 1.6 times per second, in unscaled time so it also flashes while
/// the game is paused. When the component is disabled or destroyed the Image gets its colour back.
/// </summary>
public class FlashingImage : MonoBehaviour
{
    private float _time;

    private float _imageFlashingFrequency = 10.0f;

    private Image _image;
    private Color _startColor;

    void OnEnable()
    {
        _image = GetComponent<Image>();
        if (_image != null)
            _startColor = _image.color;
        _time = 0;
    }

    void Update()
    {
        if (_image == null)
            return;

        _time += Time.unscaledDeltaTime;
        Color color = _startColor;
        color.a = _startColor.a * (.5f + Mathf.Cos(_time * _imageFlashingFrequency) / 2);
        _image.color = color;
    }

    void OnDisable()
    {
        if (_image != null)
            _image.color = _startColor;
    }
}
