/*
 * Reports success or failure to the first BaseQuest in the scene, if one exists.
 */
using UnityEngine;

public class CompleteBaseQuest : MonoBehaviour {
	public CompleteBaseQuest(){
	}

	public void Complete(bool _success) {
		var quest = FindObjectOfType<BaseQuest>();
		if (quest != null) quest.Completed(_success);
	}

}
