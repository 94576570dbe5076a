/*
 * A level-select button for 1-based level IDs. On Start it wires its click, reads lock state and
 * star progress through LevelsInfo, and sets its label, stars and lock sprite. Clicking an
 * unlocked one asks MainMenu to load the 0-based index levelID - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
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

	/// <summary>
	/// This runs after the spawner has set levelID, because Start comes after Instantiate has
	/// returned.
	/// </summary>
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(delegate { OnClick(); });
        levelLabel = GetComponentInChildren<Text>();
		GetLevelInfo();
	}

    private void GetLevelInfo()
    {
        if (levelID > 1) unlocked = LevelsInfo.GetStatus(levelID);
        else unlocked = true; // Level 1 always unlocked

        levelLabel.text = levelID.ToString();
        levelLabel.enabled = unlocked;

        if (useStars && unlocked)
        {
            int progress = LevelsInfo.GetProgress(levelID);
            // Needs at least three entries in stars; a progress of 2 fills stars 0 and 1 and
            // leaves star 2 empty.
            for (int i = 0; i < 3; i++)
                stars[i].sprite = i >= progress ? empty : fill;
        }
        else foreach (Image star in stars) star.enabled = false;

        GetComponent<Image>().sprite = !unlocked ? lockImage : unlockImage;
    }

    private void OnClick()
    {
        if (unlocked) MainMenu.Instance.LoadLevel(levelID - 1);
    }
} // END
