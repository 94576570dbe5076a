/*
 * Wires the casino buttons and texts to CasinoController events, showing the stake, the current
 * gold and the amount of the last win or loss. Between StartGame and EndGame every button is
 * ignored, so changing the stake, starting a new spin or leaving cannot interrupt a payout check.
 */
using UnityEngine;
using UnityEngine.UI;

public class CasinoUI : MonoBehaviour
{
    public Button playButton;
    public Text rateText;
    public Text moneyText;
    public Text wonText;

    private bool isPlaying;

    private void OnEnable()
    {
        CasinoController.Instance.OnChangeRate += OnChangeRate;
        CasinoController.Instance.OnEnterCasino += OnEnterCasino;
        CasinoController.Instance.OnLeaveCasino += OnLeaveCasino;
        CasinoController.Instance.OnLostMoney += OnLostMoney;
        CasinoController.Instance.OnWonMoney += OnWonMoney;
        CasinoController.Instance.StartGame += StartGame;
        CasinoController.Instance.EndGame += EndGame;
    }

    private void OnDisable()
    {
        CasinoController.Instance.OnChangeRate -= OnChangeRate;
        CasinoController.Instance.OnEnterCasino -= OnEnterCasino;
        CasinoController.Instance.OnLeaveCasino -= OnLeaveCasino;
        CasinoController.Instance.OnLostMoney -= OnLostMoney;
        CasinoController.Instance.OnWonMoney -= OnWonMoney;
        CasinoController.Instance.StartGame -= StartGame;
        CasinoController.Instance.EndGame -= EndGame;
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so unsubscribing again after
    /// OnDisable is harmless.
    /// </summary>
    private void OnDestroy()
    {
        CasinoController.Instance.OnChangeRate -= OnChangeRate;
        CasinoController.Instance.OnEnterCasino -= OnEnterCasino;
        CasinoController.Instance.OnLeaveCasino -= OnLeaveCasino;
        CasinoController.Instance.OnLostMoney -= OnLostMoney;
        CasinoController.Instance.OnWonMoney -= OnWonMoney;
        CasinoController.Instance.StartGame -= StartGame;
        CasinoController.Instance.EndGame -= EndGame;
    }

    void EndGame()
    {
        isPlaying = false;
    }

    void StartGame()
    {
        isPlaying = true;
        MediatorUnityAnalytics.CasinoStartSpinButton(AchievementsManager.CurrentGold);
    }

    /// <summary>
    /// Pause is set again on every frame while this component is enabled, and only
    /// CloseButton_OnClick sets it back to false.
    /// </summary>
    private void Update()
    {
        AppInfo.Instance.Pause = true;
    }

    private void OnWonMoney(int count, int sessionCount)
    {
        UpdateMoneyText();
        wonText.text = count.ToString();
        MediatorUnityAnalytics.CasinoWonMoney(count);
    }

    /// <summary>
    /// Shows the stake charged for a spin with a leading minus sign; the session net is not
    /// displayed.
    /// </summary>
    private void OnLostMoney(int count, int sessiconCount)
    {
        UpdateMoneyText();
        wonText.text = "-" + count.ToString();
        MediatorUnityAnalytics.CasinoLostMoney(count);
    }

    private void OnLeaveCasino()
    {
    }

    private void OnEnterCasino()
    {
        UpdateMoneyText();
    }

    private void OnChangeRate(int rate)
    {
        rateText.text = rate.ToString();
    }

    /// <summary>
    /// Besides refreshing the text, this mirrors gold into the Money PlayerPrefs key on each
    /// change.
    /// </summary>
    private void UpdateMoneyText()
    {
        moneyText.text = string.Empty + AchievementsManager.CurrentGold;
        PlayerPrefs.SetInt("Money", AchievementsManager.CurrentGold);
    }

    public void PlayButton_OnClick()
    {
        if (isPlaying)
            return;

        CasinoController.Instance.PlayButton();
    }

    public void PlusButton_OnClick()
    {
        if (isPlaying)
            return;

        CasinoController.Instance.AddRate();
    }

    public void MinusButton_OnClick()
    {
        if (isPlaying)
            return;

        CasinoController.Instance.RemoveRate();
    }

    /// <summary>
    /// Unpauses before closing. CasinoController then raises OnLeaveCasino, which makes CasinoQuest
    /// call Completed(false).
    /// </summary>
    public void CloseButton_OnClick()
    {
        if (isPlaying)
            return;

        AppInfo.Instance.Pause = false;
        CasinoController.Instance.Close();
    }
}
