/*
 * Keeps an Image enveloping its parent in both edit mode and play mode. It reapplies fitter
 * settings every frame, choosing the aspect ratio by screen orientation.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(Image))]
public class AutoStretchImage : MonoBehaviour {

    private AspectRatioFitter fitter;
    private Image img;

    void Awake () {
        fitter = GetComponent<AspectRatioFitter>();
        img = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
        img.preserveAspect = true;
        fitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
        // Portrait gets a very narrow ratio (0.1) and landscape a wide one (2), so the fitted rect
        // covers the parent and overflows it along the longer axis.
        if (Screen.width < Screen.height)
        {
            fitter.aspectRatio = 0.1f;            
        }
        else
        {
            fitter.aspectRatio = 2f;
            
        }
    }

    
}
