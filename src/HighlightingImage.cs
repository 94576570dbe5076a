using UnityEngine;
using DG.Tweening;
using UnityEngine.UI.Extensions;

public class HighlightingImage : MonoBehaviour 
{
    private float _time;
    
    private float _imageFlashingFrequency = 10.0f;

    private NicerOutline _nicerOutline;

    /// <summary>
    /// Adds a green outline at runtime each time the object is enabled; OnDisable destroys it.
    /// </summary>
    void OnEnable ()
    {
        _nicerOutline = gameObject.AddComponent<NicerOutline>();
        _nicerOutline.effectColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        _nicerOutline.effectDistance = new Vector2(2, -2);
    }
    
	void FixedUpdate () 
    {
        // Alpha pulses between 0 and 1 about 1.6 times per second, from 10 rad/s over 2π.
        _nicerOutline.effectColor = new Vector4(_nicerOutline.effectColor.r, _nicerOutline.effectColor.g, _nicerOutline.effectColor.b, .5f + Mathf.Cos(_time * _imageFlashingFrequency) / 2);

        _time += Time.fixedDeltaTime;
	}

    void OnDisable()
    {
        Destroy(_nicerOutline);
    }
}
