using UnityEngine;

public class ScoreTextScript : MonoBehaviour {
    float startTime;
    public float fadeTime = 1;
	// Use this for initialization
	void Start () {
        startTime = Time.time;
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rises one unit per second.
        transform.Translate(0, Time.deltaTime * 1f, 0);
        // Alpha falls from 1 to 0 over fadeTime seconds, and the object is destroyed at 0. With
        // fadeTime 1, it is half faded after 0.5 s.
        float alpha = 1 - ((Time.time - startTime) / fadeTime);
        GetComponent<TextMesh>().color = new Color(1, 1, 1, alpha);
        if (alpha <= 0) Destroy(this.gameObject);
    }
}
