/*
 * Lays out the child BarrelElement cells as a centred vertical column in Start. Play sets every
 * cell scrolling for one shared random duration and returns that duration to the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Barrel : MonoBehaviour {
    public float cellSize;
    public float offset;
    private BarrelElement[] barrelElements;
    public float BarrelSize;
    // Use this for initialization
    void Start () {
        barrelElements = GetComponentsInChildren<BarrelElement>();
        // Total column height, e.g. 5 cells with cellSize 100 and offset 10 gives 5*100 + 4*10 =
        // 540; BarrelElement uses it to wrap cells.
        BarrelSize = cellSize * barrelElements.Length + offset * (barrelElements.Length - 1);
        for (int i = 0; i < barrelElements.Length; i++)
        {
            barrelElements[i].GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
            // Index counted from the middle: with 5 cells, i=0 gives -2 and i=4 gives 2, so
            // positions run from -220 to 220 with the values above.
            int quantity = i - barrelElements.Length / 2;
            // The offset is dropped only when there is a single cell.
            float barrelElementPosition = quantity * (cellSize + (i == 0 && i == barrelElements.Length - 1 ? 0 : offset));
            barrelElements[i].GetComponent<RectTransform>().localPosition = new Vector2(0, barrelElementPosition);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public float Play()
    {
        // Float Random.Range includes both ends, so the duration is 0.5 to 7 seconds of unscaled
        // time.
        float time = Random.Range(0.5f, 7f);
        foreach (var barrelElement in barrelElements)
            barrelElement.Play(time);
        return time;
    }
}
