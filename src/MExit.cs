/*
 * Exit confirmation dialog. Confirming sets the ads manager's exit flag and shows an interstitial,
 * cancelling hides the dialog, and the backdrop is drawn at half alpha.
 */
using UnityEngine;

public class MExit : MonoBehaviour {
	public MButton accessBtn;
	public MButton cancelBtn;

	public MLabel text;
	public GameObject back;

	// Use this for initialization
	void Start () {
		text.text="Are you sure?";

		accessBtn.onClick=delegate(MButton target) {

			AdsManager.Instance.exitAds=true;
			AdsManager.Instance.ShowInterstitial();
		};
		
		cancelBtn.onClick=delegate(MButton target) {

			gameObject.SetActive(false);

		};

		back.GetComponent<MSprite>().alpha=0.5f;


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
