/*
 * Button that plays a rewarded video and, on success, grants 1000 money and hides the button's
 * parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAdsByBtn : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
    }

    void ADHandleReplaySuccess()
    {
        CharParameters_Kostil.inst.Money += 1000;
        transform.parent.gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
