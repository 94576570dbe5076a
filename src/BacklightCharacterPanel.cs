/*
 * Pulses an Image's alpha while the player has unspent experience points, and clears it when they
 * run out or StopLevelUp is called. A single coroutine handle prevents duplicate pulses. Update
 * polls the points each frame, and level-up events also start the pulse. OnEnable resumes it when
 * a disable stopped the coroutine but left the flashing flag set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BacklightCharacterPanel : MonoBehaviour
{
    public static BacklightCharacterPanel Instance;
    public Image charPanel;
    float constDelta = 0.06f;
    float delta = 0.06f;
    float maxAlpha = 1;
    float minAlpha = 0.1f;
    /// <summary>
    /// Survives OnDisable so OnEnable can resume the pulse; only StopLevelUp clears it.
    /// </summary>
    bool _costilFlashingRughtNow = false;
    Coroutine CurrentCoroutine = null;

    void OnEnable()
    {
        AchievementsManager.OnLevelUp += ChangeLevelUp;

        if (_costilFlashingRughtNow && CurrentCoroutine == null)
            CurrentCoroutine = StartCoroutine(ChangeAlfa());
    }

    void OnDisable()
    {
        AchievementsManager.OnLevelUp -= ChangeLevelUp;
        if (CurrentCoroutine != null)
        {
            StopCoroutine(CurrentCoroutine);
            CurrentCoroutine = null;
        }
    }

	void Start () {
        Instance = this;
	}

    public void ChangeLevelUp(int level)
    {
        MediatorUnityAnalytics.LevelUp(AchievementsManager.CurrentLvl);
        if (CurrentCoroutine == null)
            CurrentCoroutine = StartCoroutine(ChangeAlfa());
    }

    public void StopLevelUp()
    {
        if (CurrentCoroutine != null)
        {
            StopCoroutine(CurrentCoroutine);
            CurrentCoroutine = null;
            charPanel.color = new Color(charPanel.color.r, charPanel.color.g, charPanel.color.b, 0);
            _costilFlashingRughtNow = false;
        }
    }

    /// <summary>
    /// delta persists between runs, so a restart keeps the last direction. From alpha 0 it rises
    /// 0.06 per fixed step and clamps at 1 after about 17 steps, then falls to about 0.1 and
    /// reverses.
    /// </summary>
    IEnumerator ChangeAlfa()
    {
        _costilFlashingRughtNow = true;

        while (true)
        {
            charPanel.color = new Color(charPanel.color.r, charPanel.color.g, charPanel.color.b, Mathf.Clamp(charPanel.color.a + delta, 0, 1));

            if (charPanel.color.a <= minAlpha)
                delta = constDelta;
            if (charPanel.color.a >= maxAlpha)
                delta = -1 * constDelta;

            yield return new WaitForFixedUpdate();
        }
    }

	void Update () {

        if (CharParameters_Kostil.inst.ExpirencePoints > 0)
        {
            if (CurrentCoroutine == null)
                CurrentCoroutine = StartCoroutine(ChangeAlfa());
        }
        else
            StopLevelUp();
	}
}
