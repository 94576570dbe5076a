/*
 * A button that detects its own presses. Each frame every instance raycasts through the camera
 * named UICamera, from touches or, when there are none, from the left mouse button. A press
 * shrinks the button to 80% and fires onDown, release fires onClick, and sliding off cancels the
 * press, after which Update grows it back. Touches are tracked per finger in the static
 * mapForTouch, and mouse presses through the static button field. This lets whichever instance
 * sees the release or cancel notify the button that was pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MButton : MUIComponent {

	/// <summary>
	/// Giver the Hanlder for click
	/// </summary>
	public delegate void Func(MButton target);
	public Func onClick = null;
	// Hanlder for Down Item
	public Func onDown = null;


	private bool flagCancel;
	public Vector2 baseScale;

	/// <summary>
	/// Shared by every instance: the object pressed with the mouse, cleared on release or when the
	/// pointer leaves it.
	/// </summary>
	public static GameObject button;
	public bool flagNoResizeCollider;
	
	public int indexBtn;
	public static Dictionary<int, GameObject> mapForTouch = new Dictionary<int, GameObject>();

	public virtual void Start() {

		baseScale=new Vector2(transform.localScale.x,transform.localScale.y);



		if (!flagNoResizeCollider) {

			BoxCollider2D _collider;
			
			if((_collider = GetComponent<BoxCollider2D>()) != null){
				// The collider is sized from the component's width and height unless
				// flagNoResizeCollider is set. A circle gets half the width as its radius.
				_collider.size = new Vector2(width, height);
			}
			else{
				CircleCollider2D _collider2D;
				_collider2D =  GetComponent<CircleCollider2D>();
				if(_collider2D!=null)
					_collider2D.radius=width*0.5f;
			}
		}

	}
	
	public virtual void Update() {

		if(Input.touchCount!=0){

			foreach(Touch touch in Input.touches){
		
				Ray ray=GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(touch.position);
		
				RaycastHit2D hit=Physics2D.Raycast (ray.origin, ray.direction);


				if (touch.phase==TouchPhase.Began && hit.collider!=null && hit.collider.gameObject==gameObject){
					
					Debug.Log ("touch");
					mapForTouch.Add(touch.fingerId, gameObject);

					OnTouchBegan();

				}

				if(touch.phase==TouchPhase.Canceled){
					GameObject target;

					mapForTouch.TryGetValue(touch.fingerId,out target);
					mapForTouch.Remove (touch.fingerId);
					if(target!=null)
						target.GetComponent<MButton>().OnTouchCanceled();
				}

				if(touch.phase==TouchPhase.Ended){
					GameObject target;
					mapForTouch.TryGetValue(touch.fingerId,out target);
					mapForTouch.Remove (touch.fingerId);
					if(target!=null)
						target.GetComponent<MButton>().OnTouchEnded();
				}

				if(touch.phase==TouchPhase.Moved && hit.collider!=null){
					GameObject target;

					mapForTouch.TryGetValue(touch.fingerId,out target);

					// A finger sliding onto another collider cancels its pressed button. Moving
					// over empty space, where no collider is hit, changes nothing.
					if(hit.collider.gameObject==target)
						OnTouchMoved();
					else{
						mapForTouch.Remove (touch.fingerId);
						if(target!=null)
							target.GetComponent<MButton>().OnTouchCanceled();
					}
				}

			}
			
		}

		if(Input.touchCount==0){

			if(Input.GetMouseButtonDown(0)){
				Ray ray=GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

				RaycastHit2D hit=Physics2D.Raycast (ray.origin, ray.direction);

				if (hit.collider!=null && hit.collider.gameObject==gameObject){

					OnTouchBegan();
					button=gameObject;

				}
			}
			
			if (Input.GetMouseButton(0)){

				Ray ray=GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				
				RaycastHit2D hit=Physics2D.Raycast (ray.origin, ray.direction);

				if(hit.collider!=null && hit.collider.gameObject==button)
					OnTouchMoved();
				else{
					button=null;
					OnTouchCanceled();
				}
			}
			
			if(Input.GetMouseButtonUp(0)){
				if(button!=null){
					button.GetComponent<MButton>().OnTouchEnded();
					button=null;
				}
			}
		}
		
		if (this.flagCancel) {
			if (this.scaleX < this.baseScale.x) {
				// Cancel animation: scale grows 3% per frame and snaps to the base once it gets
				// there. From 0.8 of a base of 1 this takes 8 frames (0.8*1.03^8 ≈ 1.013).
				this.scaleX = this.scaleY = this.scaleY* 1.03f;
			}
			else {
				this.scaleX = this.scaleY = this.baseScale.x;
				this.flagCancel = false;
			}
		}
		
	}

	public void OnTouchMoved() {
		
	}
	
	public void OnTouchEnded(){
		// Both axes are restored from baseScale.x, so a non-uniform starting scale comes back
		// uniform.
		scaleX = scaleY = baseScale.x;

		if(onClick!=null)
			onClick(this);

	}
	
	public void OnTouchCanceled() {
		this.flagCancel = true;
	}
	
	public void OnTouchBegan(){

		scaleX = scaleY = baseScale.x*0.8f;

		if(onDown!=null){
			onDown(this);
		}

	}

	private bool _enable=true;
	public bool enable{
		get{

			return _enable;
		}
		set{
			
			
			_enable=value;
			Collider2D col=this.GetComponent(typeof(Collider2D)) as Collider2D;
			
			// Disabling halves alpha and turns off the 2D collider, so raycasts stop finding this
			// button. The object must carry a Collider2D.
			if(enable){
				this.alpha=1;
				col.enabled=true;
			}
			else {
				this.alpha=0.5f;
				col.enabled=false;
			}
		}
	}
	
}
