/*
 * Modal result window. While it exists, Update freezes time every frame and shows the reward-ad
 * button only when a rewarded video is ready. Closing it returns the UI to the universal state and
 * destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionCompleteWindow : MonoBehaviour {

    public static MissionCompleteWindow Instance;

    public Text timeComplete;

    public Text awardGold;
    public Text awardExpirience;
    [HideInInspector]
    public int AddGold;
    [HideInInspector]
    public int AddExp;

    public GameObject RewardButton;

    /// <summary>
    /// Starts at 5, so time freezes from the first Update; a lower value would delay the freeze by
    /// that many frames.
    /// </summary>
    int _countFrame = 5; 

    void Awake()
    {
        if (!Instance)
            Instance = this;
        else
            Destroy(gameObject);
        // Runs on the surviving instance even when this duplicate is being destroyed.
        Instance.GetAllChildren();
    }
    
    void GetAllChildren()
    {
        Transform[] t = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < t.Length; i++)
        {
           if(t[i].name =="Accept")
            {
                t[i].GetComponentInChildren<Text>().text = "确定";
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        RewardButton.SetActive(AdsManager.IsReadyRewardedVideoStatic());
    }

    void Update()
    {
        if (_countFrame >= 5)
            Time.timeScale = 0;
        else
            _countFrame++;

        RewardButton.SetActive(AdsManager.IsReadyRewardedVideoStatic());
    }

    public void Close()
    {
        GTAUIManager.Instance.UIType = UIPanelState.universal;
        Destroy(gameObject);
    }

    public void ClickDouble()
    {
        if (AdsManager.IsInternetConection())
            AdsManager.Instance.ShowRewardedVideo1("5", () =>
            {
                // Adds the gold and XP of the last quest offer once more, not the chain totals
                // shown.
                AchievementsManager.AddGold(GTAQuestSystem.curGoldAd);
                AchievementsManager.AddXP(GTAQuestSystem.curXPAd);

                Instance.Close();
            });
        else
            AlertWindow.Show(XLocalization.Get("not_connection"));
    }
}
