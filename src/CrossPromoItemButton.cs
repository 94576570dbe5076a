/*
 * Fills one promoted-app button with an icon, a title and a store link. It reports a request event
 * when filled and a click event before opening the link.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoItemButton : MonoBehaviour
{
    public Image icon;
    public Text appName;
    private string urlApp;

    private string _companyID;
    private string _promoAppID;
    private float center;

    void Start()
    {
        appName.color = CrossPromo.GetColorTitleName();

        // Integer division: a 1080-pixel-high screen gives 540 + 10 = 550.
        center = Screen.height / 2 + 10;

        var outline = appName.gameObject.GetComponent<Outline>();

        if (outline != null)
        {
            // Near-black titles, with every channel below 0.1, get a white outline and all others
            // get black; e.g. (0.05, 0.05, 0.05) gets white and (0.5, 0, 0) gets black.
            if (appName.color.r < 0.1f && appName.color.g < 0.1f && appName.color.b < 0.1f)
            {
                outline.effectColor = Color.white;
            }
            else
            {
                outline.effectColor = Color.black;
            }
        }
    }

    [System.Obsolete]
    public void UpData(Sprite item, string url, string appName)
    {
        icon.sprite = item;
        this.appName.text = appName;
        urlApp = url;

        gameObject.SetActive(true);
    }

    public void UpData(Sprite item, string url, string appName, string companyID, string promoAppID)
    {
        icon.sprite = item;
        this.appName.text = appName;
        urlApp = url;
        _companyID = companyID;
        _promoAppID = promoAppID;

        // Analytics failures are swallowed, so the button is still shown.
        try
        {
            // Unity object truth test: false when the instance is null or destroyed.
            if (AnalyticsCPS.Instance)
                AnalyticsCPS.Instance.RequestAnalyticsCpsStatic(_companyID);
        }
        catch (System.Exception)
        {

        }

        gameObject.SetActive(true);
    }

    private void ChangeState()
    {
    }

    public void ClickIcon()
    {
        MediatorUnityAnalytics.CrossPromoClickIcon(appName.text);

        // Failures here are swallowed, so the link still opens.
        try
        {
            if (AnalyticsCPS.Instance)
                AnalyticsCPS.Instance.ClickAnalyticsCpsStatic(_companyID, _promoAppID);
        }
        catch (System.Exception)
        {

        }

        Application.OpenURL(urlApp);
    }
}
