/*
 * Level-select button that shows or hides its star markers by the application's useStars setting,
 * while each star's filled overlay follows its own flag every frame.
 */
using UnityEngine;

public class MLevelButton : MButton
{
	public BoxCollider2D collider;
	public MStar[] stars = new MStar[3];

	public override void Start()
	{
		base.Start();
		showStar();
	}

	public void SetStars(int max)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			// Only turns flags on; stars at index max or above keep whatever flag they had.
			if (i < max)
			{
				stars[i].enabled = true;
			}
		}
	}

	private void showStar()
	{
		if(MApplication.instance.useStars)
		{
			for(int i = 0; i < stars.Length; i++)
			{
				stars[i].GetComponent<Renderer>().enabled = true;
			}
		
		}
		else
		{
			for(int i = 0; i < stars.Length; i++)
			{
				stars[i].GetComponent<Renderer>().enabled = false;
			}
		}
	}
}

public class MStar : MonoBehaviour
{
	/// <summary>
	/// This field, not Behaviour.enabled, is what SetStars writes and Update mirrors onto the
	/// filled star.
	/// </summary>
	public bool enabled;

	public GameObject fullstar;

	private void Start()
	{
		GetComponent<SpriteRenderer>().enabled = MApplication.instance.useStars;
		fullstar.GetComponent<Renderer>().enabled = false;
	}
	private void Update()
	{
		fullstar.GetComponent<SpriteRenderer>().enabled = enabled;
	}

}
