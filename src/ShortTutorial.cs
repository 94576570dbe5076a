/*
 * Runs a tutorial as an ordered list of step objects. Start loads the ShortTutorialUI prefab from
 * Resources and destroys child steps missing from the list. It gives each listed step this
 * tutorial and the UI, and activates only the first. Steps call NextStep to advance; after the
 * last step, or on EndTutorial, the UI and this object are destroyed and FEController receives the
 * result. Game time stays frozen while this object exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShortTutorial : MonoBehaviour
{
    [SerializeField]
    private ShortTutorialType type;
    [SerializeField]
    private List<ShortTutorialStep> _tutorialSteps = new List<ShortTutorialStep>();
    const string _shortTutorialUi = "ShortTutorialUI";
    public ShortTutorialType Type
    {
        get
        {
            return type;
        }
    }
    public FirstExpirienceController FEController { get; set; }
    private ShortTutorialUI _tutorialUI;
    private int _currentStepIndex;

    void Start()
    {
        ShortTutorialUI uiPrefab = Resources.Load<ShortTutorialUI>(_shortTutorialUi);

        _tutorialUI = Instantiate(uiPrefab.gameObject, null).GetComponent<ShortTutorialUI>();
        _tutorialUI.transform.SetAsLastSibling();

        ShortTutorialStep[] destroy = GetComponentsInChildren<ShortTutorialStep>();
        foreach (var item in destroy)
        {
            if (!_tutorialSteps.Contains(item))
                Destroy(item.gameObject);
        }

        for (int i = 0; i < _tutorialSteps.Count; i++)
        {
            _tutorialSteps[i]._tutorial = this;
            _tutorialSteps[i]._tutorialUI = _tutorialUI;

            if (i == 0)
                _tutorialSteps[i].gameObject.SetActive(true);
            else
                _tutorialSteps[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Reapplied every frame, so time stays stopped even if other code changes the scale;
        // OnDestroy restores 1.
        Time.timeScale = 0;
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }

    public virtual void NextStep()
    {
        // With three steps, calls at index 0 and 1 advance; the call at index 2 ends the tutorial
        // as completed.
        if (_currentStepIndex < _tutorialSteps.Count - 1)
        {
            if (_tutorialSteps[_currentStepIndex])
                _tutorialSteps[_currentStepIndex].gameObject.SetActive(false);

            _tutorialSteps[_currentStepIndex + 1].gameObject.SetActive(true);
            _currentStepIndex++;
        }
        else
        {
            Destroy(_tutorialUI.gameObject);
            FEController.EndTutorial(Type, true);
            Destroy(gameObject);
        }
    }

    public virtual void EndTutorial(bool completed)
    {
        _tutorialUI.ClearUI();
        Destroy(_tutorialUI.gameObject);
        FEController.EndTutorial(type, completed);
        Destroy(gameObject);
    }
}
