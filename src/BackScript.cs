/*
 * Sizes the sprite once at start so it either covers or fits the world view area, centers it
 * there, sets its alpha, and scales each listed object by this transform's x scale.
 */
using UnityEngine;
using System.Linq;

public class BackScript : MonoBehaviour
{
 
	public bool flagPodlojka;

    public float alpha = 1;
	bool flag = false;
	MSprite b;

	public GameObject[] scaleObjects;

	void Start()
	{
	    b = (this.GetComponent(typeof(MSprite)) as MSprite);

	    b.scaleY = b.scaleX =  1f;

		if(!flagPodlojka)
		{
			// Larger ratio fills the whole area and may crop: a 20x10 area over a 10x10 sprite
			// gives max(2, 1) = 2.
			b.scaleY = b.scaleX = Mathf.Max(MApplication.instance.worldViewArea.width / b.width, MApplication.instance.worldViewArea.height / b.height);
		}
		else
		{
	        // Smaller ratio fits inside, with 0.5 added to the height; the same case gives min(2,
	        // 10/10.5) ≈ 0.95.
	        b.scaleY = b.scaleX = 	Mathf.Min(MApplication.instance.worldViewArea.width / b.width, MApplication.instance.worldViewArea.height / (b.height + 0.5f));
		}

	    b.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
	    b.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;

        GetComponent<MSprite>().alpha = alpha;

        if (scaleObjects != null && scaleObjects.Length > 0)
	    {
	        foreach (var scaleObject in scaleObjects)
	        {
	            scaleObject.transform.localScale *= b.transform.localScale.x;
	        }
	    }

	}
 
	void Update()
	{
	}
}
