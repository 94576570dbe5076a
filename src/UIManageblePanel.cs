/*
 * Panel flags plus a property returning all child UIManagebleElements, inactive ones included,
 * fetched again on every read.
 */
using UnityEngine;

public class UIManageblePanel : MonoBehaviour {
    public bool useMinimapKostil = false;
    public bool pauseNeeded = false;
	public UIManagebleElement[] _buttons 
    {
		get 
        {
			return GetComponentsInChildren<UIManagebleElement>(true);
		}
	}
}
