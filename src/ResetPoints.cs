/*
 * Offers a paid reset of the character's points through a confirmation dialog. On confirm it
 * checks Money against _cost and either shows a five-second no-money notice or runs the reset. The
 * dialog is destroyed on both confirm and cancel.
 */
using UnityEngine;

public class ResetPoints : MonoBehaviour 
{
    ShowPanel _showPanel;
    DialogWindow _dialogNotification;
    public string messageResetPoints = "idResetPoints";
    public string messageNoMoney = "idNoMoney";
    [SerializeField]
    private int _cost = 1000;

    void Update()
    {
        // While this component is enabled it forces game time to stop every frame.
        Time.timeScale = 0f;
    }

    public void OnClickBtnResetPoints()
    {
        _dialogNotification = DialogWindow.Show(XLocalization.Get(messageResetPoints),
            () =>
            {
                int currentMoney = CharParameters_Kostil.inst.Money;
                if (currentMoney < _cost)
                    UINotification.ShowNotification(null, XLocalization.Get(messageNoMoney), 5f, false, null, UINotificationParameters.TopSmall);
                else
                    ResetAllPoints();
                Destroy(_dialogNotification);
            },
            () =>
            {
                Destroy(_dialogNotification);
            }
        );
    }

    /// <summary>
    /// Deducts _cost, resets the four parameter editors, and then deactivates every
    /// TimerCounterInGame found in the scene.
    /// </summary>
    void ResetAllPoints()
    {
        CharParameters_Kostil.inst.Money -= _cost;
        ParamsEditHealth.Reset();
        ParamsEditSpeed.Reset();
        ParamsEditStamina.Reset();
        ParamsEditStrangth.Reset();
        TimerCounterInGame[] tc = FindObjectsOfType<TimerCounterInGame>();
        foreach (TimerCounterInGame t in tc)
            t.DeactiveTimer();

    }
}
