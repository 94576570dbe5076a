/*
 * Fills the end-of-level panel from the results GameMenu recorded in OnEnd, and does so again each
 * time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalInfo : MonoBehaviour
{
    public GameObject nextLevelButton;
    public Text finalLabel;
    public Text goldLabel;
    public Text xpLabel;

    public string winMessage = "You won!";
    public string lostMessage = "You lose!";

    private void OnEnable()
    {
        bool won = GameMenu.Instance.Won;

        // Next level is offered only after a win, with more than one level, and not on the last
        // one; with five levels, index 4 hides it.
        nextLevelButton.SetActive(!GameMenu.Instance.IsLastLevel && LevelsManager.HasLevels && won);

        finalLabel.text = !won ? XLocalization.Get(lostMessage) : XLocalization.Get(winMessage);

        goldLabel.text = GameMenu.Instance.Gold.ToString();
        xpLabel.text = GameMenu.Instance.XP.ToString();

        // Hides the whole row holding the label when nothing was earned, negative values included.
        if (GameMenu.Instance.Gold <= 0)
        {
            goldLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            goldLabel.transform.parent.gameObject.SetActive(true);
        }

        if (GameMenu.Instance.XP <= 0)
        {
            xpLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            xpLabel.transform.parent.gameObject.SetActive(true);
        }
    }


}
