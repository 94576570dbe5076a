/*
 * Loads a StartApp ad on start; when Escape (Android back) is released and the wrapper does not
 * handle it, the Android activity's onExitGame is called.
 */
using StartApp;
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {
    void Start() {
        StartAppWrapper.loadAd();
    }
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (!StartAppWrapper.onBackPressed(gameObject.name)) {
                exit();
            }
        }
    }
    void exit() {
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("onExitGame");
    }
}
