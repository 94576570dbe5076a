/*
 * Runs a slot machine. Each spin charges the stake, spins every Barrel, and once the longest spin
 * ends reads the five elements at local height zero and pays by how many of them share a number.
 * Show must run before playing, because it resets the session net and finds the barrels and
 * elements that the spin and the check use. Gold moves through AchievementsManager, and events
 * report each amount along with the session net. A daily bonus is tracked by a date stored in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CasinoController : MonoBehaviour
{
    public RectTransform casinoPanel;

    /// <summary>
    /// Stake bounds. AddRate and RemoveRate move the stake in steps of 25, so with these defaults
    /// it stays between 50 and 500, and starting from 475 it reaches 500 and then stops.
    /// </summary>
    public int startRate = 100;
    public int minRate = 50;
    public int maxRate = 500;

    private BarrelElement[] allElements;

    public static CasinoController Instance;

    private Barrel[] barrels;

    public event Action<int, int> OnWonMoney;
    public event Action<int, int> OnLostMoney;
    public event Action OnEnterCasino;
    public event Action OnLeaveCasino;
    public event Action StartGame;
    public event Action EndGame;

    public event Action<int> OnChangeRate;

    private int rate;


    private float timeToCheck;

    private int[] centerElementsNumbers = new int[5];

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        rate = startRate;

        // Seeds the bonus date so GetBonus always has a stored value to parse.
        if (!PlayerPrefs.HasKey("BonusDate"))
            PlayerPrefs.SetString("BonusDate", "2014-01-01");
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator _checkElements(float time)
    {
        // The extra half second of real time lets the barrels settle, and realtime waiting is
        // unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(time + 0.5f);

        var elements = new BarrelElement[5];

        int index = 0;

        foreach (var element in allElements)
        {
            // Elements sitting exactly at local height zero are taken as the visible center row,
            // and the array holds five of them.
            if (element.transform.localPosition.y == 0)
            {
                elements[index] = element;
                index++;
            }
        }

        index = 0;

        foreach (var element in elements)
        {
            centerElementsNumbers[index] = int.Parse(element.name);
            index++;
        }

        // Equal numbers are grouped and each group is paid on its own. For 3,3,7,7,1 at stake 100,
        // the two pairs pay 150 each and the single 1 plays the lost sound.
        var uniqueValues = from value in centerElementsNumbers group value by value into eachGroup select eachGroup;

        foreach (var value in uniqueValues)
        {
            var won = 0;

            // The payout is gross and includes the stake already charged. Two alike pay 1.5 times
            // with integer halving, so stake 75 pays 112; three pay 2 times, four 5 times and five
            // 20 times.
            if (value.Count() == 2)
            {
                won = rate + rate / 2;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (value.Count() == 3)
            {
                won = rate * 2;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (value.Count() == 4)
            {
                won = rate * 5;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (value.Count() == 5)
            {
                won = rate * 20;
                SoundPlayer.Instance.Play(wonSound);
            }
            else
            {
                SoundPlayer.Instance.Play(lostSound);
            }

            if (won > 0)
                Win(won);
        }

        EndGame?.Invoke();
    }

    public void CheckElements(float time)
    {
        StartGame?.Invoke();

        SoundPlayer.Instance.Play(startSound);
        SoundPlayer.Instance.Play(rollSound);

        StartCoroutine(_checkElements(time));
    }

    public bool debug;
    private int winMoney;

    /// <summary>
    /// Resets the session net and looks up the barrels and elements each time the casino opens.
    /// </summary>
    public void Show()
    {
        casinoPanel.gameObject.SetActive(true);
        winMoney = 0;

        OnEnterCasino?.Invoke();

        barrels = FindObjectsOfType<Barrel>();
        allElements = FindObjectsOfType<BarrelElement>();
    }

    public void Close()
    {
        casinoPanel.gameObject.SetActive(false);
        OnLeaveCasino?.Invoke();
    }

    public void AddRate()
    {
        if (rate < maxRate)
            rate += 25;

        OnChangeRate(rate);
    }

    public void RemoveRate()
    {
        if (rate > minRate)
            rate -= 25;

        OnChangeRate(rate);
    }

    private string winMessage = "You win money";
    private string lostMessage = "You lost money";
    private string adsMessage = "Would you watch an ad to double your winning?";
    
    /// <summary>
    /// Today's date is rebuilt from year, month and day so that it compares at midnight. Gold is
    /// granted only when the stored date is earlier, and then today is stored, so the bonus pays at
    /// most once per calendar day.
    /// </summary>
    public void GetBonus()
    {
        var d = String.Format("{0:D4}-{1:D2}-{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var now = DateTime.Parse(d);

        var old = (DateTime.Parse(PlayerPrefs.GetString("BonusDate")));

        if (old < now)
        {
            AchievementsManager.AddGold(500);

            var s = String.Format("{0:D4}-{1:D2}-{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            PlayerPrefs.SetString("BonusDate", s);
        }
    }

    public void Lost(int lost)
    {
        AchievementsManager.RemoveGold(lost);
        winMoney -= lost;
        if (OnLostMoney != null)
            OnLostMoney(lost, winMoney);
    }

    /// <summary>
    /// The ad offer is made only when increased is false. The doubled payout calls Win again with
    /// true, so the doubling cannot repeat.
    /// </summary>
    public void Win(int win, bool increased = false)
    {
        AchievementsManager.AddGold(win);
        winMoney += win;
        
        if (OnWonMoney != null)
            OnWonMoney(win, winMoney);
        
        UINotification.ShowNotification(null, XLocalization.Get(winMessage) + ": " + win, 3, true, null,
            UINotificationParameters.TopSmall);

        if (!increased && AdsManager.IsReadyRewardedVideoStatic())
        {
            DialogWindow.Show(XLocalization.Get(adsMessage), () =>
            {
                MediatorUnityAnalytics.ClickButton("RV_offer_Casino_double_reward");
                MediatorUnityAnalytics.OfferRewardedVideo();
                AdsManager.Instance.ShowRewardedVideo(() =>
                {
                    MediatorUnityAnalytics.ClickButton("RV_Casino_double_reward");
                    MediatorUnityAnalytics.ShowRewardedVideo();
                    
                    Win(win, true);
                    MediatorUnityAnalytics.CasinoRewardedVideo();
                });
            }, null);
        }
    }

    public AudioClip startSound;
    public AudioClip rollSound;
    public AudioClip errorSound;
    public AudioClip wonSound;
    public AudioClip lostSound;
    
    public void PlayButton()
    {
        if (debug && AchievementsManager.CurrentGold < 100)
            AchievementsManager.AddGold(500);

        if (AchievementsManager.CurrentGold < rate)
        {
            SoundPlayer.Instance.Play(errorSound);
            return;
        }

        // The stake is charged before the spin, and the check waits for the slowest barrel:
        // barrels returning 2.1 and 3.4 give a wait of 3.4 seconds plus the half second added in
        // the check.
        Lost(rate);

        var maxTime = 0f;

        foreach (var barrel in barrels)
        {
            var time = barrel.Play();

            if (time > maxTime)
                maxTime = time;
        }

        CheckElements(maxTime);
    }
}
