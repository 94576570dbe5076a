/*
 * Shows comic pages on first launch, pausing time and the MMusic source until the last page is
 * clicked past. A PlayerPrefs flag records that the comic was seen, and when it is already set,
 * Start ends the comic at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour {

    public GameObject back;
    public Image comixImage;
    public Text comixText;
    public Sprite[] comixSprites;
    public string[] comixTexts;
    private int currentComixID;
    private AudioSource aS;

    private bool comixShown = false;

	// Use this for initialization
	void Start () {
        aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
        aS.Stop();
        Time.timeScale = 0;
        LoadComix();
        if (comixShown)
            EndComix();
        // Starting at -1 lets the first NextComix call show page 0.
        currentComixID = -1;
        NextComix();
    }
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
            NextComix();
	}

    private void SaveComix()
    {
        int val = comixShown ? 1 : 0;
        PlayerPrefs.SetInt("ComisShown", val);
    }
    private void LoadComix()
    {
        comixShown = PlayerPrefs.GetInt("ComisShown", 0) == 1;
    }



    private void NextComix()
    {
        currentComixID++;
        // With three sprites, Start shows page 0 and the third click ends the comic; comixTexts
        // must be at least as long as comixSprites.
        if (currentComixID >= comixSprites.Length)
        {
            EndComix();
        }
        else
        {
            comixImage.sprite = comixSprites[currentComixID];
            comixText.text = XLocalization.Get(comixTexts[currentComixID]);
        }
    }

    private void EndComix()
    {
        comixShown = true;
        SaveComix();
        Time.timeScale = 1;
        aS.Play();
        Destroy(gameObject);
    }

    public void ShowComix()
    {
        back.SetActive(true);
    }
}
