/*
 * While flicker is on, each frame sets the light's intensity between baseIntensity -
 * flickerIntensity and baseIntensity. Example: base 2 and flicker 0.5 give 1.5 to 2.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    private float baseIntensity; 
	private Light lightComp;
	
	public bool flicker = true;
	public float flickerIntensity = 0.5f;
	
	// Use this for initialization
	void Awake () 
	{
		lightComp = gameObject.GetComponent<Light>();
		baseIntensity = lightComp.intensity;
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (flicker) {
            // A random x sample point each frame makes the noise jump rather than drift smoothly.
            float noise = Mathf.PerlinNoise(Random.Range(0f, 1000f), Time.time);
            lightComp.intensity = Mathf.Lerp(baseIntensity - flickerIntensity, baseIntensity, noise);
	    }
	}
}
