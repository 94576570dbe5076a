/*
 * Prices a skill point with a cubic-style formula over its index and asks the player to confirm in
 * a dialog. Gold is checked and removed only when the player accepts, and the caller's accept or
 * discard handler runs afterwards.
 */
using UnityEngine;

public class BuySkillPoint : MonoBehaviour {

    [SerializeField]
    float _a = 4.0f;
    [SerializeField]
    float _q = 3.0f;
    [SerializeField]
    float _b = 2.0f;
    [SerializeField]
    float _c = 300.0f; //💰

    [SerializeField]
    int _maxSkillPoint = 10;

    [SerializeField]
    string msgNoMoney = "idNoMoney";
    [SerializeField]
    string msgDescription = "idUpgradeSkillPoints";

    UnityEngine.GameObject _plus;
    UnityEngine.GameObject _minus;

    void Start () {
        _plus = transform.Find("ButtonPlus").gameObject;
        _minus = transform.Find("ButtonMinus").gameObject;
    }

    public bool Buy(int skillPoint, GTADialogWindow.AcceptHadler OnAccept = null, DialogWindow.DiscardHandler OnDiscard = null)
    {
        // The price is fixed before the dialog opens, so the text shown, the gold check and the
        // deduction all use the same value.
        int coins = GetCoin(skillPoint);
        string description = XLocalization.Get(msgDescription).Replace("X", coins.ToString());
        DialogWindow.Show(description,
            () => {
                // Too little gold is treated as a discard: the notice shows and OnDiscard runs
                // instead of OnAccept.
                if(AchievementsManager.CurrentGold < coins) {
                    UINotification.ShowNotification(null, msgNoMoney, 3.0f, true, null, UINotificationParameters.TopSmall);

                    if (OnDiscard != null)
                        OnDiscard();
                    return;
                }

                AchievementsManager.RemoveGold(coins);
                if (OnAccept != null)
                    OnAccept();
            }, OnDiscard);

        // Returns true whatever the outcome; success or failure is reported only through the
        // callbacks.
        return true;
    }

    int GetCoin(int x)
    {
        float fx = x;
        // With the defaults, x = 2 gives 4 * 2^3 + 2 * 2 + 300 = 336, and the int cast truncates
        // any fraction.
        return (int)(_a * Mathf.Pow(fx, _q) + _b * fx + _c);
    }
}
