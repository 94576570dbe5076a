/*
 * Each cell shows a sprite loaded by its own object name. While played, it steps down one cell
 * pitch every frame until its timer runs out, and it jumps back to the top once it falls below the
 * barrel's lower edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrelElement : MonoBehaviour {
    private bool play;
    private float timeToMove;
    private Barrel barrel;
    private float barrelSize;
    void Awake()
    {
        barrel = GetComponentInParent<Barrel>();
    }
    // Use this for initialization
    void Start () {
        Sprite spriteEl = Resources.Load<Sprite>(name);
        GetComponent<Image>().sprite = spriteEl;
        // The name must parse as an integer; names 1 to 9 load the zero-padded sprite instead,
        // e.g. "7" loads "07".
        if (int.Parse(name) >= 1 && int.Parse(name) <= 9)
            GetComponent<Image>().sprite = Resources.Load<Sprite>("0" + name);
    }
	
	// Update is called once per frame
	void Update () {
        if (play)
        {
            // Moves a whole cell plus offset per frame, so scroll speed follows the frame rate.
            transform.localPosition = transform.localPosition + new Vector3(0, -(barrel.cellSize + barrel.offset), 0);
            // Unscaled time keeps the countdown running even while Time.timeScale is 0.
            timeToMove -= Time.unscaledDeltaTime;
            if (timeToMove <= 0)
                play = false;
        }
        // The wrap check runs even when not playing, e.g. with height 540 and cell 100, a cell
        // below -270 jumps to 220.
        if (transform.localPosition.y < -barrel.BarrelSize / 2)
            transform.localPosition = new Vector2(0, barrel.BarrelSize / 2 - barrel.cellSize / 2);
	}

    public void Play(float time)
    {
        play = true;
        timeToMove = time;
    }
}
