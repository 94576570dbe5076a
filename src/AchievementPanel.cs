/*
 * Shows one achievement as a UI row: localized name, description, a locked or unlocked tint, a
 * progress bar with a percentage, and a reward button. Claiming the reward credits gold through
 * AchievementsManager and may move the achievement to its next level. It then asks the enclosing
 * ProfileWindow to rebuild every row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AchievementPanel : MonoBehaviour, IPointerClickHandler {
    public Text                 nameField;
    public Text                 descriptionField;
    public Color                lockedColor;
    public Color                unlockedColor;
    public Achievement          achievement;


    public Button               rewardButton;

    public Image                progressImage;
    public Text                 progressText;

    public void Setup(Achievement ach)
    { 
        if(nameField != null)
            nameField.text = XLocalization.Get(ach.name);

        if(descriptionField != null)
            descriptionField.text = ach.Description;

        GetComponent<Image>().color = !ach.Unlocked ? lockedColor : unlockedColor;
        achievement = ach;
        
        // The button appears only for an unlocked achievement whose gold reward is positive and
        // not yet claimed. Otherwise it is hidden.
        if(rewardButton != null)
            if(!ach.rewardReceived && ach.Unlocked && ach.RewardedGold>0){
                rewardButton.gameObject.SetActive(true);
                rewardButton.GetComponentInChildren<Text>().text="+"+ach.RewardedGold;
                
                rewardButton.onClick.AddListener(delegate()
                                                 {
                    ach.rewardReceived = true;
                    AchievementsManager.AddGold(ach.RewardedGold);
                    rewardButton.gameObject.SetActive(false);
                    // && binds tighter than ||, so a level is advanced for repeated FUNCTION
                    // achievements, or for MANUAL ones with levels left. Advancing clears the
                    // claimed flag so the next level's reward can be taken.
                    if (ach.repeated && ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION ||
                        ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL && ach.currentLevel < ach.achLevels.Count)
                    {
                        ach.rewardReceived = false;
                      ach.NextLevel();
                    }
                    GetComponentInParent<ProfileWindow>().Setup();
                });
            }
            else
                rewardButton.gameObject.SetActive(false);


        if (progressImage != null)
            progressImage.fillAmount = (float)ach.CurrentProgress / (float)ach.MaxProgress;

        if (progressText)
        {
            // Progress above the goal is clamped: 7 of 5 gives 140, which is shown as 100 %.
            var fl = (float)ach.CurrentProgress / (float)ach.MaxProgress * 100;
            progressText.text = string.Format("{0} %", Mathf.Clamp((int)fl, 0, 100));
        }
    }
    public void OnPointerClick (PointerEventData eventData) {
    }
}
