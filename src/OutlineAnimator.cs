/*
 * Pulses the alpha of the NicerOutline on the same object in a triangle wave and keeps its RGB. It
 * steps every 0.07 seconds of unscaled time, so it keeps animating when Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class OutlineAnimator : MonoBehaviour {
    NicerOutline outline;

    float frequency = 3;
    float amplitude = 2;

	void Start () {
        outline = GetComponent<NicerOutline>();

        StartCoroutine("AnimateOutline");
    }

    IEnumerator AnimateOutline()
    {
        float r = outline.effectColor.r;
        float g = outline.effectColor.g;
        float b = outline.effectColor.b;

        // i only grows, so the loop runs until the object is destroyed or the coroutine stops.
        for (float i = 0; i >= 0; i += 0.07f)
        {
            float outlineAlpha;
            // Wraps i into the range 0 to amplitude. With amplitude 2, alpha rises from 0 to 1 and
            // falls back, for example timeStep 0.5 gives 0.5 and timeStep 1.5 also gives 0.5.
            float timeStep = Mathf.Repeat(i, amplitude);

            if (timeStep < amplitude / 2)
                outlineAlpha = timeStep * 2 / amplitude;
            else
                outlineAlpha = 2 - timeStep * 2 / amplitude;

            outline.effectColor = new Color(r, g, b, outlineAlpha);

            yield return new WaitForSecondsRealtime(0.07f);
        }
    }
}
