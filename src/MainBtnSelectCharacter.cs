/*
 * Shows a switch-character button only when more than one character in the collection is enabled
 * and the current UI panel allows switching. Update polls PlayerState and recomputes visibility
 * only when that permission flips, while collection changes trigger the same recount through the
 * static event. A click either steps to the next enabled character ID or, when many are enabled
 * and a selection prefab is set, instantiates that selection UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBtnSelectCharacter : MonoBehaviour
{
    [SerializeField]
    private MainCharactersCollectionBasedNPCAsset _characters;
    public MainCharactersCollectionBasedNPCAsset Characters
    {
        get { return _characters; }
        set{ _characters = value; }
    }

    [SerializeField]
    private Transform _uiButton;
    [SerializeField]
    private Transform _UIForSelectCharacterPrefub;
    [SerializeField]
    private bool _activeInFightingMode = false;
    [SerializeField]
    private bool _activeInDrivingMode = false;
    /// <summary>
    /// Time of the last accepted click; clicks within one second of it are ignored.
    /// </summary>
    private float _lastClickTime = 0;
    [SerializeField]
    private int _dontUseUiForMultiSelectLimit = 2;

    private bool _characterAbilityToChange = true;

    void Start()
    {
        OnUpdateList();

        MainCharactersCollectionBasedNPCAsset.onChangeCollection += OnUpdateList;

        _uiButton.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnDestroy()
    {
        MainCharactersCollectionBasedNPCAsset.onChangeCollection -= OnUpdateList;
    }

    private void OnUpdateList()
    {
        Show(EnabledCharacterCount() > 1 && _characterAbilityToChange);
    }

    void Update()
    {
        if (PlayerState.Instance == null)
            return;

        // Switching is allowed by default and is blocked only in the car or fight panel when the
        // matching flag is off.
        bool character_ability_to_change = true;

        if (!_activeInDrivingMode && PlayerState.Instance.neededUIPanel == UIPanelState.inCar)
            character_ability_to_change = false;
        else if (!_activeInFightingMode && PlayerState.Instance.neededUIPanel == UIPanelState.fight)
            character_ability_to_change = false;

        if (character_ability_to_change != _characterAbilityToChange)
        {
            _characterAbilityToChange = character_ability_to_change;
            OnUpdateList();
        }
    }

    private void OnClick()
    {
        if (_lastClickTime > Time.time - 1f)
            return;

        _lastClickTime = Time.time;

        if (EnabledCharacterCount() < 2)
            return;

        // если enabled персонажей немного то переключимся на следующий
        // если нет показываем ui
        if (EnabledCharacterCount() <= _dontUseUiForMultiSelectLimit ||
            _UIForSelectCharacterPrefub == null)
        {
            int number = MainCharacter.StaticParams.GetCharID();
            // With no stored ID, the search treats the current index as 0 and starts at index 1.
            if (number < 0)
                number = 0;
            
            int nextId = number + 1;

            if (nextId >= _characters._characters.Count)
                nextId = 0;

            // Allows one wrap back to index 0; a second wrap ends the search, so if no other
            // character is enabled the ID stays unchanged.
            bool international_emergency = false;
            int i = nextId;
            while (i < _characters._characters.Count)
            {
                // Example: with three characters, current 1 and index 2 disabled, index 2 is
                // skipped, the counter wraps to 0, and 0 is enabled and differs from 1, so ID 0 is
                // set.
                if (nextId != number && _characters._characters[i].Enable)
                {
                    MainCharacter.StaticParams.SetCharID(nextId);
                    break;
                }

                nextId ++;
                i ++;

                if (nextId >= _characters._characters.Count)
                {
                    nextId = 0;
                    i = 0;
                    if (international_emergency)
                        break;
                    international_emergency = true;
                }
            }
        }
        else
        {
            Instantiate(_UIForSelectCharacterPrefub);
        }
    }

    private int EnabledCharacterCount()
    {
        int cnt = 0;

        if (_characters == null)
            return 0;
        
        foreach (MainCharactersCollectionBasedNPCAsset.MainCharacter mCharacter in _characters._characters)
        {
            if (mCharacter.Enable)
                cnt++;
        }
        return cnt;
    }

    private void Show(bool vol)
    {
        if (_uiButton == null)
            return;

        _uiButton.gameObject.SetActive(vol);
    }
}
