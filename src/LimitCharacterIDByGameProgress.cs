/*
 * Enables one character in the collection only while quest progress lies within a set range. It
 * rechecks after each successful quest completion and once at start.
 */
using UnityEngine;

using MainCharacter;

public class LimitCharacterIDByGameProgress : MonoBehaviour
{
    public MainCharactersCollectionBasedNPCAsset Characters;

    [SerializeField]
    private int _characterID = 1;
    [SerializeField]
    private int _startEnebleQuest = 3;
    [SerializeField]
    private int _endEnebleQuest = 5;

    void Start()
    {
        GTAQuestSystem.OnQuestCompleted += OnProgressChange;
        OnProgressChange(true);
    }

    void OnDestroy()
    {
        GTAQuestSystem.OnQuestCompleted -= OnProgressChange;
    }

    private void OnProgressChange(bool result)
    {
        if (Characters == null || !result)
            return;
        int prog = GTAQuestSystem.inst.GetProgress();
        bool enable = false;

        // The range is inclusive: with 3 and 5, progress 3, 4 and 5 enable the character.
        if (prog >= _startEnebleQuest && prog <= _endEnebleQuest)
            enable = true;

        // Setting Enable raises onChangeCollection, so selection buttons recount.
        Characters._characters[_characterID].Enable = enable;
        Debug.Log(enable + "  " + _characterID);
    }
}
