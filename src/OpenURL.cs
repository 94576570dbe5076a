/*
 * On click, opens URL in the browser and logs analText as a Facebook app event when the SDK is
 * initialized.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string analText;
    public string URL = "https://www.facebook.com/examplegamestudio";

    public void OnClick()
    {
        Application.OpenURL(URL);
        if (Facebook.Unity.FB.IsInitialized) Facebook.Unity.FB.LogAppEvent(analText);
    }
}
