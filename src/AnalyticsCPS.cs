/*
 * Sends cross-promotion analytics events as form posts from a single persistent object.
 * CreateAnalytics builds the object. Its Start claims the static instance and asks the platform
 * for the advertising identifier. That callback stores the id and reports an install on the first
 * run. Request, click and install events are each posted by their own coroutine, and click and
 * install go out only once a non-empty identifier is stored.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class AnalyticsCPS : MonoBehaviour
{
    private static AnalyticsCPS _instance;

    public static AnalyticsCPS Instance
    {
        get { return _instance; }
        set { }
    }

    /// <summary>
    /// PlayerPrefs key whose absence marks a first run; it is written once, so the install event is
    /// attempted only once per saved prefs.
    /// </summary>
    private string _InstallPlayerPrefsKey = "crosspromo_install";
    private string _advertisingId = string.Empty;

    public static void CreateAnalytics()
    {
        GameObject analytics = new GameObject();
        analytics.name = "AnalyticsCPS";
        analytics.AddComponent<AnalyticsCPS>();
    }

    public void LogHW()
    {
        Debug.Log("Hello World");
    }
    // Use this for initialization
    void Start()
    {
        // The first object keeps the instance and survives scene loads; any later copy destroys
        // its own GameObject, so only one identifier request is made.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            
            Application.RequestAdvertisingIdentifierAsync(DelegateMethod);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void CheckFirstInstall()
    {
        // The key is written before the send, so if the identifier is empty at this point the
        // install event is not attempted on later runs either.
        if (PlayerPrefs.GetInt(_InstallPlayerPrefsKey, -1) == -1)
        {
            PlayerPrefs.SetInt(_InstallPlayerPrefsKey, 0);

            InstallAnalyticsCpsStatic(CrossPromo.GetAppIdStatic());
        }
    }

    void DelegateMethod(string advertisingId, bool trackingEnabled, string errorMsg)
    {
        _advertisingId = advertisingId;
        CheckFirstInstall();
    }

    public void RequestAnalyticsCpsStatic(string companyID)
    {
        StartCoroutine(RequestAnalyticsCPS(companyID));
    }

    public void ClickAnalyticsCpsStatic(string companyID, string promoAppID)
    {
        if (!_advertisingId.Equals(string.Empty))
            StartCoroutine(ClickAnalyticsCPS(companyID, promoAppID));
    }

    public void InstallAnalyticsCpsStatic(string appID)
    {
        if (!_advertisingId.Equals(string.Empty))
            StartCoroutine(InstallAnalyticsCPS(appID));
    }
    

    IEnumerator RequestAnalyticsCPS(string companyID)
    {
        var form = new WWWForm();
        form.AddField("event", 1);
        form.AddField("company_id", companyID);

        var w = new WWW("http://analytics.example/appusers/?method=cross.analytics", form);
        // The coroutine only waits for the post to finish; the response is not read.
        yield return w;
    }

    IEnumerator ClickAnalyticsCPS(string companyID, string promoAppID)
    {
        var form = new WWWForm();
        form.AddField("event", 2);
        form.AddField("promo_app_id", promoAppID);
        form.AddField("company_id", companyID);
        form.AddField("user_id", _advertisingId);

        var w = new WWW("http://analytics.example/appusers/?method=cross.analytics", form);
        yield return w;
    }



    IEnumerator InstallAnalyticsCPS(string appID)
    {
        var form = new WWWForm();
        form.AddField("event", 3);
        form.AddField("app_id", appID);
        form.AddField("user_id", _advertisingId);

        var w = new WWW("http://analytics.example/appusers/?method=cross.analytics", form);
        yield return w;
    }
    
}
