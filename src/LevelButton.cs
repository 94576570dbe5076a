/*
 * Works like the Level button but with 0-based IDs read through LevelsManager. ID 0 is always
 * unlocked and the label shows levelID + 1. Loading starts on pointer release via
 * IPointerUpHandler rather than a Button listener, and levelID is passed unchanged to
 * MainMenu.LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour, IPointerUpHandler
{
    public int levelID;
    public bool unlocked;
    public Sprite unlockImage;
    public Sprite lockImage;

    public bool useStars;
    public Image[] stars;
    public Sprite empty;
    public Sprite fill;

    private Text levelLabel;

    void Start()
    {
        levelLabel = GetComponentInChildren<Text>();
        GetLevelInfo();        
    }

    private void GetLevelInfo()
    {
        if (levelID > 0) unlocked = LevelsManager.GetStatus(levelID);
        else unlocked = true; // Level 1 always unlocked

        // A levelID of 4 is shown as "5", matching the object names LevelsUI gives its spawned
        // buttons.
        levelLabel.text = (levelID+1).ToString();
        levelLabel.enabled = unlocked;            

        if (useStars && unlocked)
        {
            int progress = LevelsManager.GetProgress(levelID);
            // Expects at least three star images; a progress of 0 leaves all three empty.
            for (int i = 0; i < 3; i++)
                stars[i].sprite = i >= progress ? empty : fill;
        }
        else foreach (Image star in stars) star.enabled = false;

        GetComponent<Image>().sprite = !unlocked ? lockImage : unlockImage;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (unlocked) MainMenu.Instance.LoadLevel(levelID);
    }

} // END
