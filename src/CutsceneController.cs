/*
 * Singleton that plays one Cinema Director cutscene at a time. PlayCutscene clones the cutscene,
 * hides the listed UI and every GTAThirdPersonCharacter, and plays the clone. The clone's
 * CutsceneFinished event destroys the clone and the cutscene UI and restores the UI, the menu
 * canvas and the characters. A non-null currentCutscene marks a cutscene as playing and blocks a
 * second start.
 */
using UnityEngine;
using CinemaDirector;
using UnityStandardAssets.Characters.ThirdPerson;

public class CutsceneController : MonoBehaviour
{
    public Cutscene[] cutscenes;

    private CutsceneUI cutsceneUI;
    public RectTransform[] UIToHide;
    private Camera playCamera;
    private Cutscene currentCutscene;
    public static CutsceneController Instance;
    private GameObject player;
    /// <summary>
    /// Holds the characters disabled at play time. Only these are re-enabled on finish, and any
    /// destroyed in the meantime are skipped.
    /// </summary>
    private GTAThirdPersonCharacter[] activeCharacters;

    public bool cutsceneOnStart;
    public int startCutsceneID;

    private Canvas gameMenuCanvas;

    public Cutscene CurrentCutscene
    {
        get { return currentCutscene; }
    }
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Autoplays only when the saved CurQuest value is 0 or missing.
        if (cutsceneOnStart && PlayerPrefs.GetInt("CurQuest", 0) == 0)
            PlayCutscene(startCutsceneID);

        gameMenuCanvas = GameMenu.Instance.GetComponent<Canvas>();
        playCamera = Camera.main;
    }

    void Update()
    {

        if (currentCutscene == null) return;
        // Reapplied every frame while a cutscene runs, so the menu stays hidden even if something
        // else enables it.
        gameMenuCanvas.enabled = false;
        if (Input.GetKeyDown(KeyCode.Escape))
            SkipCutscene();
    }

    public void PlayCutscene(int index)
    {
        // Only the upper bound is checked. For example, with three cutscenes, index 3 is ignored.
        if (index < cutscenes.Length)
            PlayCutscene(cutscenes[index]);
    }

    public void PlayCutscene(Cutscene cutscene)
    {
        //не запускать катсцену во время другой катсцены
        if (currentCutscene != null) return;

        // The clone, not the referenced cutscene, is played and later destroyed.
        currentCutscene = Instantiate(cutscene);
        currentCutscene.Optimize();

        for (int i = 0; i < UIToHide.Length; i++)
            UIToHide[i].gameObject.SetActive(false);

        activeCharacters = FindObjectsOfType<GTAThirdPersonCharacter>();
        // The player found here is the one later moved by SetPlayerPosition and SetPlayerRotation.
        player = GameObject.FindGameObjectWithTag("Player");

        if (activeCharacters.Length > 0)
        {
            foreach (var character in activeCharacters)
                character.gameObject.SetActive(false);
        }

        currentCutscene.CutsceneFinished += OnFinishedCutscene;
        currentCutscene.Play();

        // The Instance getter finds or creates the CutsceneUI, which OnFinishedCutscene later
        // destroys.
        cutsceneUI = CutsceneUI.Instance;
    }

    public void SkipCutscene()
    {
        currentCutscene.Skip();
    }

    void OnFinishedCutscene(object sender, CutsceneEventArgs e)
    {
        // Once this UI is destroyed, the next PlayCutscene gets a found or newly created one
        // through CutsceneUI.Instance.
        Destroy(cutsceneUI.gameObject);
        Destroy(currentCutscene.gameObject);
        // Clearing this lets PlayCutscene start another cutscene.
        currentCutscene = null;

        for (int i = 0; i < UIToHide.Length; i++)
            UIToHide[i].gameObject.SetActive(true);

        gameMenuCanvas.enabled = true;
        

        if(activeCharacters.Length>0)
        {
            foreach (var character in activeCharacters)
                if (character!=null)
                    character.gameObject.SetActive(true);
        }
    }

    public void SetPlayerPosition(Vector3 targetPosition)
    {
        player.transform.position = targetPosition;
    }

    public void SetPlayerRotation(Quaternion targetRotation)
    {
        player.transform.rotation = targetRotation;
    }
}
