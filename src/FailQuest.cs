/*
 * Button handler that marks the first BaseQuest found in the scene as failed. Nothing happens when
 * no quest exists.
 */
using UnityEngine;

public class FailQuest : MonoBehaviour {

	// Use this for initialization
	public void Start () {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
	}
    public void OnClick()
    {
        BaseQuest quest = FindObjectOfType<BaseQuest>();
        if (quest)
            quest.Completed(false);
    }
}
