/*
 * Keeps its object active only while the ads manager reports an internet connection and a ready
 * rewarded video.
 */
using UnityEngine;

public class DirtyHackDisableNoAds : MonoBehaviour
{
	void Start ()
    {
				
            if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
            this.gameObject.SetActive(false);
        else
            this.gameObject.SetActive(true);
			
	}
	
    /// <summary>
    /// Repeated every physics step while the object is active. An inactive object receives no
    /// FixedUpdate, so only other code can show it again.
    /// </summary>
    void FixedUpdate()
    {
           if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
            this.gameObject.SetActive(false);
           else
            this.gameObject.SetActive(true);
    }
}
