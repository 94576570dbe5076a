/*
 * Scores impacts of a ragdoll part against objects outside its own hierarchy. Above 4 units per
 * second of relative speed, it adds 100 × the rounded speed to the main script's score, so 6.4
 * gives 600. It also spawns a score label one unit above the part.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour {
    public StairDismount mainScript;
	// Use this for initialization
	void Start () {
	
	}
    void OnCollisionEnter(Collision collision)
    {
        if (transform.root != collision.transform.root)
			if (collision.relativeVelocity.magnitude > 4f)
		{
            int score = 100 * Mathf.RoundToInt(collision.relativeVelocity.magnitude);
            print(gameObject.name + " collided with " + collision.gameObject.name + ", giving score " + score);
            mainScript.score += score;
            GameObject go = Instantiate(mainScript.scoreTextTemplate);
            go.GetComponent<TextMesh>().text = score.ToString();
            go.transform.position = transform.position;
            go.transform.Translate(0, 1, 0);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
