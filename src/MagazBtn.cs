/*
 * Clicking toggles magaz on or off and asks for an interstitial ad only when this opens it.
 */
using UnityEngine;

public class MagazBtn : MonoBehaviour {
	public Transform magaz;
	// Use this for initialization
	void Start () {
		
	}
	
	public void OnClick () {
		magaz.gameObject.SetActive(!magaz.gameObject.activeSelf);
		if(magaz.gameObject.activeSelf) AdsManager.Instance.ShowInterstitial();
	}
}
