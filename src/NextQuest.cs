/*
 * Button handler that completes the current BaseQuest as a success and carries the player's fly,
 * climb and pick-up flags over to whichever player object exists afterwards. At Start, a coroutine
 * polls until a Player-tagged object with a GTAThirdPersonCharacter exists, copies its three flags
 * and sets _stateData. On click, a second coroutine finds the player again and writes the saved
 * flags back.
 */
using UnityEngine;
using System.Collections;

public class NextQuest : MonoBehaviour
{
    private bool _canFly;
    private bool _canClimbing;
    private bool _canPickUpObjects;
    private bool _stateData;
    [SerializeField]
    private GameObject goPlayer;
    private const string tagPlayer = "Player";

    public void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
        StartCoroutine(StoryPlayerData());
    }
    public void OnClick()
    {
        var quest = FindObjectOfType<BaseQuest>();
        if (quest)
        {
            quest.Completed(true);
            StartCoroutine(ReloadlayerData());
        }
    }
    private IEnumerator StoryPlayerData()
    {
        while (goPlayer == null)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so polling continues every 0.1 s even
            // when the time scale is zero.
            yield return new WaitForSecondsRealtime(0.1f);
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
        }
        UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter person = goPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        while (person == null)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            person = goPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        }
        _canFly = person.canFly;
        _canClimbing = person.canClimbing;
        _canPickUpObjects = person.CanPickUpObjects;
        _stateData = true;
    }
    private IEnumerator ReloadlayerData()
    {
        // Nothing is restored until the snapshot is complete, so a click before StoryPlayerData
        // finishes leaves the player's flags unchanged.
        if (_stateData)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            while (goPlayer == null)
            {
                yield return new WaitForSecondsRealtime(0.1f);
                goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            }
            if (goPlayer)
            {
                var person = goPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
                person.canFly = _canFly;
                person.canClimbing = _canClimbing;
                person.CanPickUpObjects = _canPickUpObjects;
                _stateData = true;
            }
        }

    }
}
