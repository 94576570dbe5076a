/*
 * Profile screen. While active it sets AppInfo's pause flag every frame. Setup rebuilds the
 * screen: it destroys the previous achievement rows, creates one AchievementPanel per entry in
 * AchievementsManager.achs, and refreshes the level, gold, XP bar, player name and shop button.
 * AchievementPanel calls Setup again after a reward is claimed, so the rows show the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ProfileWindow : MonoBehaviour {
	public Text           playerLvlField;
    public Text           playerGoldField;
    public Image          playerXPBar;
    public InputField     playerNameField;
    public GameObject achievementsContainer;
    public AchievementPanel achievementPrefab;
    public GameObject shopButton;

    private List<AchievementPanel> achievementPanels = new List<AchievementPanel>();


	// Update is called once per frame
	void Update()
	{
	    AppInfo.Instance.Pause = true;
	}

    public void Setup()
    { 
        if (achievementPanels.Count > 0)
        {
            foreach (var achPanel in achievementPanels)
                Destroy(achPanel.gameObject);
        }
        achievementPanels.Clear();
        
        for(int i = 0; i < AchievementsManager.achs.Count;i++)
        { 
            var newAchPanel = Instantiate(achievementPrefab);
            newAchPanel.transform.SetParent(achievementsContainer.transform);
            // SetParent keeps world scale by changing the local scale, so local scale is set back
            // to one afterwards.
            newAchPanel.transform.localScale = Vector3.one;
            newAchPanel.Setup(AchievementsManager.achs[i]);
            achievementPanels.Add(newAchPanel);
            // The stored level starts at zero and is shown plus one.
            playerLvlField.text = (AchievementsManager.CurrentLvl + 1).ToString();
            playerGoldField.text = AchievementsManager.CurrentGold.ToString();
        }

        // Fill is the share of the current level band: 150 XP with a floor of 100 and 200 to next
        // gives 0.5.
        playerXPBar.fillAmount = (float)(AchievementsManager.CurrentXP - AchievementsManager.CurrentXPFloor) / (float)(AchievementsManager.XPToNextLevel - AchievementsManager.CurrentXPFloor);
        playerNameField.text = AppInfo.Instance.PlayerName;
        shopButton.SetActive(Shop.Instance.useShop);
    }

    public void OnEndEditPlayerName(string text)
    {
        // Stores the input field's current text as the player name and ignores the value passed
        // in.
        AppInfo.Instance.PlayerName = playerNameField.text;
    }
}
