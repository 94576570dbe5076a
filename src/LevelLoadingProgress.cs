/*
 * Shows async scene-load progress. Awake takes the first active Text whose content is exactly
 * "Loading...", and Update rewrites it with the percentage from the shared static AsyncOperation
 * until the load is done.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelLoadingProgress : MonoBehaviour
{
	Text txtLoading;

    public static AsyncOperation async;

	void Awake ()
	{
        txtLoading = null;
		Text[] list = GameObject.FindObjectsOfType<Text>();
		foreach(Text t in list)
        {
            if (t.text == "Loading...")
            {
                txtLoading = t;
                return;
            }
        }
	}
	
	void Update ()
    {
		if(async != null && !async.isDone && txtLoading != null)
		{
			// The cast truncates, so a progress of 0.456 shows 45.
			txtLoading.text = "加载中 " + (int)(async.progress*100) + "%";
		}
	}
}
