/*
 * A minimap icon positioned relative to the main camera. Each LateUpdate scales the target's
 * offset by the map image's scale, caps it to the parent radius, rotates it by the camera's yaw
 * and writes it as the anchored position. Blinking, when enabled, alternates between full and half
 * alpha. Init must run first because it fetches the image and computes the radius. The mark
 * destroys itself once its target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapMark : MonoBehaviour
{
	[SerializeField]
	private Transform target;
	public Transform Target
	{
		get{ return target; }
		// Setting a target resets the color to green and the scale to one, which needs the image
		// that Init fetches.
		set
		{
			SetColor(Color.green);
			SetScale(Vector3.one);
			target = value;
		}
	}
	public bool migaet = false;
	private RectTransform imageRect;
	private Transform mainCamTransform;
    private Image img = null;
	private float radius;
	private Color def_color;
	private Color new_color;
	private float time_mig;
	private int faza = 0;
	private float mig_interval = 0.3f;
    float scaleMiniMap = -1f;

	public void Init()
	{
        img = GetComponent<Image>();
		imageRect = GetComponent<RectTransform>();
		if (Camera.main)
			mainCamTransform = Camera.main.transform;
		// Half the parent width minus half the mark width keeps the mark inside the map. For
		// example, widths of 200 and 20 give a radius of 90.
		radius = transform.parent.GetComponent<RectTransform>().rect.width / 2f - imageRect.rect.width / 2;
		time_mig = Time.time;
		def_color = img.color;
		def_color.a = 1;
		new_color = img.color;
		new_color.a = 0.5f;
	}
	public void SetColor(Color newColor)
	{
		def_color = newColor;
		new_color = newColor;
		new_color.a = new_color.a * 0.5f;
		img.color = def_color;
	}
	
	public void SetScale(Vector3 scale)
	{
		this.transform.localScale = scale;
	}

	void LateUpdate()
	{
		if (mainCamTransform == null && Camera.main)
			mainCamTransform = Camera.main.transform;

		if (mainCamTransform == null)
			return;
		if (target)
		{
            if (!img.enabled)
                img.enabled = true;
            // Stays at -1 until the sprite controller exists; after that it is read once and
            // cached.
            if (scaleMiniMap < 0 && MiniMapSpriteController.inst != null)
            {
                scaleMiniMap = MiniMapSpriteController.inst.ImageRect.localScale.x;
            }
			Vector3 delta = (target.position - mainCamTransform.position) * scaleMiniMap;
			if (delta.magnitude > radius)
				delta = delta.normalized * radius;

			// Rotating by the negative camera yaw keeps the mark aligned with the rotated map
			// image.
			delta = Quaternion.Euler(0, -mainCamTransform.eulerAngles.y, 0) * delta;

			imageRect.anchoredPosition = new Vector2(delta.x, delta.z);
            
            // Toggles between def_color and new_color every 0.3 seconds.
            if(migaet && Time.time > time_mig + mig_interval)
            {
                time_mig = Time.time;
                if (faza == 0)
                {
                    img.color = def_color;
                    faza = 1;
                }
                else
                {
                    img.color = new_color;
                    faza = 0;
                }
            }
		}
		else
		{
            if (img.enabled)
                img.enabled = false;
			Object.Destroy(gameObject);
		}
	}
}
