/*
 * Tints a child Image with startColor, waits initialDelay seconds, fades its alpha over about
 * fadeDuration seconds, then destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public Color startColor;
    public float fadeDuration = 1.0f;
    public float initialDelay = 3.0f;

    private Image image;
    float timeLeft = 0.5f;

    Color defaultColor;
    void Start()
    {
        image = GetComponentInChildren<Image>();
        timeLeft = fadeDuration;
        image.color = startColor;

        // Holds the working colour whose alpha is lowered each frame.
        defaultColor = image.color;
    }
    void Update()
    {
        if (initialDelay > 0f)
            initialDelay -= Time.deltaTime;
        else
        {
            // Destroys the object once alpha falls to 0.05 or below, rather than waiting for exact
            // zero.
            if (defaultColor.a > 0.05f)
            {
                // Full opacity fades out in about fadeDuration seconds.
                defaultColor.a = Mathf.MoveTowards(defaultColor.a, 0.0f, Time.deltaTime / fadeDuration);
                image.color = defaultColor;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
