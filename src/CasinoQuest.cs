/*
 * Completes its BaseQuest as a success once the casino session net reaches wonCount, and as a
 * failure when the player leaves the casino. The session net that CasinoController reports already
 * counts charged stakes as losses.
 */
using UnityEngine;

[RequireComponent(typeof(BaseQuest))]
public class CasinoQuest : MonoBehaviour
{
    private BaseQuest baseQuest;

    public int wonCount;

    void Awake()
    {
        baseQuest = GetComponent<BaseQuest>();
    }

    void OnEnable()
    {
        CasinoController.Instance.OnWonMoney += WonMoney;
        CasinoController.Instance.OnLostMoney += LostMoney;
        CasinoController.Instance.OnLeaveCasino += LeaveCasino;
    }

    private void OnDisable()
    {
        CasinoController.Instance.OnWonMoney -= WonMoney;
        CasinoController.Instance.OnLostMoney -= LostMoney;
        CasinoController.Instance.OnLeaveCasino -= LeaveCasino;
    }

    private void OnDestroy()
    {
        CasinoController.Instance.OnWonMoney -= WonMoney;
        CasinoController.Instance.OnLostMoney -= LostMoney;
        CasinoController.Instance.OnLeaveCasino -= LeaveCasino;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// This is checked only on wins. With wonCount 300, three spins at stake 100 where the third
    /// pays 500 give a net of 200, which does not complete the quest.
    /// </summary>
    public void WonMoney(int count, int sessionCount)
    {
        if (sessionCount >= wonCount)
        {
            Debug.Log(sessionCount);
            baseQuest.Completed(true);
        }
    }

    public void LostMoney(int count, int sessionCount)
    {
        Debug.Log(sessionCount);
    }

    public void LeaveCasino()
    {
        baseQuest.Completed(false);
    }
}
