/*
 * Pulses an Image's alpha while its fill amount is 0.3 or lower and keeps it fully opaque
 * otherwise. Every alpha change is also reported through OnChangeColor so other graphics can
 * follow the blink.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
public class BarBlinking : MonoBehaviour
{
    [Serializable]
    public class EventChangeColor : UnityEvent<Color>
    { }

    public EventChangeColor OnChangeColor = new EventChangeColor();

    /// <summary>
    /// True while alpha is rising toward 1, false while it falls toward 0.4.
    /// </summary>
    private bool directionAlphaLerping;
    private Image m_image;

    private Color changeColor;

    private float speedBlinking = 10f;

    private void Awake()
    {
        m_image = GetComponent<Image>();
    }

    void Start()
    {
        // Keeps the image's RGB; only the alpha of this copy changes afterwards.
        changeColor = m_image.color;
    }

    void Update()
    {
        if (m_image.fillAmount <= 0.3f)
       {
            if (directionAlphaLerping == true)
            {              
                changeColor.a = Mathf.Lerp(changeColor.a, 1, Time.deltaTime * speedBlinking);
                m_image.color = changeColor;
                OnChangeColor.Invoke(changeColor);
                // Lerp only approaches its target, so the direction flips at 0.95 going up and at
                // 0.45 going down rather than at 1 and 0.4.
                if (changeColor.a >= 0.95f)
                    directionAlphaLerping = false;
            }
            else
            {
                changeColor.a = Mathf.Lerp(changeColor.a, 0.4f, Time.deltaTime * speedBlinking);
                m_image.color = changeColor;
                if (changeColor.a <= 0.45f)
                    directionAlphaLerping = true; 
                OnChangeColor.Invoke(changeColor);
            }
        }
        else
        {
            // Runs once after the fill rises above 0.3, so the event is not raised every frame.
            if(changeColor.a != 1)
            {
                directionAlphaLerping = true;
                changeColor.a = 1;
                m_image.color = changeColor;
                OnChangeColor.Invoke(changeColor);
            }
        }
    }
}
