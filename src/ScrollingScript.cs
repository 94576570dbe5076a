/*
 * Moves its object each frame along direction at the horizontal speed of the object tagged Player,
 * and can drag the camera named BackCamera along. With isLooping, the children that have renderers
 * become background tiles. They are sorted left to right, scaled to cover the world view area and
 * laid edge to edge. Whenever the leftmost tile leaves BackCamera's view, it is moved past the
 * rightmost one and sent to the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScrollingScript : MonoBehaviour {
	
//This script is going to allow an object to move indefinitely in a single direction (speed x direction) <3

	
	public Vector2 speed= new Vector2(10, 10);
	public Vector2 direction= new Vector2(0,1);

	public bool isLinkedToCamera=false;
	public bool isLooping=false;
	private List<Transform> backgroundPart;

	// Use this for initialization
	public virtual void Start () { 
		if (isLooping) { 
			backgroundPart = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++) { 
				Transform child = transform.GetChild(i);
				if (child.GetComponent<Renderer>() != null) { 
					backgroundPart.Add(child);
				}
			}

			backgroundPart = backgroundPart.OrderBy(
				t => t.position.x
			).ToList();



			MSprite bgFirstChild=backgroundPart[0].GetComponent<MSprite>();


				bgFirstChild.scaleY=bgFirstChild.scaleX=1;


				// Picks the scale that lets the first tile cover the whole view: a 20x10 view and
				// an 8x8 tile give max(2.5, 1.25) = 2.5.
				float scaleFactor = Mathf.Max( (MApplication.instance.worldViewArea.width/bgFirstChild.width ),MApplication.instance.worldViewArea.height/bgFirstChild.height );

				bgFirstChild.scaleY=bgFirstChild.scaleX=scaleFactor;

			bgFirstChild.x=MApplication.instance.worldViewArea.x+MApplication.instance.worldViewArea.width*0.5f;
			bgFirstChild.y=MApplication.instance.worldViewArea.y+MApplication.instance.worldViewArea.height*0.5f;

			bgFirstChild.alpha=1;



			// Every tile takes the first tile's scale so they all match.
			for(int i=0;i<backgroundPart.Count;i++){
				MSprite child=backgroundPart[i].GetComponent<MSprite>();

				scaleFactor=backgroundPart[0].GetComponent<MSprite>().scaleX;

				backgroundPart[i].GetComponent<MSprite>().scaleY=scaleFactor;

				child.scaleX=scaleFactor;

			}







			for (int i = 0; i < backgroundPart.Count - 1; i++) {
				
				Transform child=backgroundPart[i];
				
				Vector3 newPosition=child.transform.position;
				
				Vector3 partSize=child.GetComponent<Renderer>().bounds.max - child.GetComponent<Renderer>().bounds.min;
				
				// Each tile is placed one rendered width to the right of the previous one, at the
				// first tile's depth.
				newPosition=new Vector3(newPosition.x+partSize.x , child.position.y, backgroundPart[0].position.z);
				
				backgroundPart[i+1].position=newPosition;
				
				
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {

		// speed is overwritten each frame: x becomes the absolute horizontal velocity of the
		// Player and y becomes 0, so only direction.x moves the object.
		speed=new Vector2(Mathf.Abs(GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity.x*1),0);
		Vector3 movement = new Vector3 (speed.x * direction.x, speed.y * direction.y, 0);
		
		movement *= Time.deltaTime;
		transform.Translate (movement, Space.World); 
		
		
		if (isLinkedToCamera) {
			GameObject.Find("BackCamera").GetComponent<Camera>().transform.Translate(movement);
		}
		
		if (isLooping) {
			Transform child = backgroundPart.FirstOrDefault(); 
			
			if (child != null && !(child.GetComponent<Renderer>().IsVisibleFrom( GameObject.Find("BackCamera").GetComponent<Camera>() ))) {
				
				Transform lastChild = backgroundPart.LastOrDefault();
				
				Vector3 newPosition=lastChild.transform.position;
				Vector3 partSize=lastChild.GetComponent<Renderer>().bounds.max - lastChild.GetComponent<Renderer>().bounds.min;
				
				// Recycling needs at least two tiles, because the depth is read from
				// backgroundPart[1]. Rotating the list keeps index 0 on the leftmost tile.
				child.position=new Vector3(newPosition.x+ partSize.x , child.position.y, backgroundPart[1].position.z);
				backgroundPart.Remove(child);
				backgroundPart.Add(child);
			}
		}	
	}
}
