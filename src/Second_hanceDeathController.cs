/*
 * Runs the second-chance offer after the player dies. OpenWindow shows the offer window with a
 * countdown when the feature is enabled and a rewarded video is ready; otherwise it ends the game
 * at once. Update lowers the countdown by a fixed 30 ms per frame, not by elapsed time. A
 * completed video raises the window's SuccessClick, which restores the player and grants bonus
 * items. A timeout closes the window and takes the same end-of-game path.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class SecondСhanceDeathController : MonoBehaviour
{
    public bool enable=false;
    public int maxTime = 5;
    public int countBonusAid;
    public int countBonusEnergy;

    private TimeSpan currentTime ;
    private bool proccess = false;

    /// <summary>
    /// Only the first controller to run Start becomes the instance.
    /// </summary>
    public static SecondСhanceDeathController Instance;

    public GameObject questing;
    public GameObject success;
    private bool isClick = false;

    public static void OpenWindow()
    {
        
        if (Instance)
        {
            if (Instance.enable && AdsManager.IsReadyRewardedVideoStatic())
            {
                Instance.Show() ;
            }
            else
            {
                Instance.FailedTap();
            }
        }
        
    }

    private void Show()
    {
        // The countdown starts at maxTime whole seconds.
        currentTime = new TimeSpan(0, 0,   maxTime); 
        proccess = true;
        isClick = false;
        Instantiate(questing);
        SecondСhanceDeathWindow.Instance.countAid.text = countBonusAid.ToString();
        SecondСhanceDeathWindow.Instance.countEnergy.text = countBonusEnergy.ToString();
        // Each Show adds another handler to the window's success event.
        SecondСhanceDeathWindow.Instance.SuccessClick += () => SuccessTap();
    }
    void restorePlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            //recover the player character
            player.GetComponent<CharLife>().RestoreHealth();
            // Stamina is refilled to its maximum along with health.
            player.GetComponent <UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaParam =   player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaMaxParam;
        }
    }
	// Use this for initialization
	void Start () {
	   if(!Instance)
	       Instance = this;
	}

    void FailedTap()
    {
        GameMenu.Instance.OnEnd(false, 0, 0, -1);
        // Restoring the player waits until the game menu reports a successful replay.
        GameMenu.Instance.OnReplaySuccess += restorePlayer;
    }
	// Update is called once per frame
	void Update () {
	    if(proccess && !isClick)
	    {
	        // With maxTime 5, the value drops below 30 ms after about 167 frames, and the offer
	        // then fails.
	        if (currentTime.TotalMilliseconds < 30)
	        {
	            proccess = false;
	            currentTime = new TimeSpan(0, 0, 0);
	            SecondСhanceDeathWindow.Instance.Close();
                FailedTap();
            }

	        SecondСhanceDeathWindow.Instance.timeLost.text = currentTime.Seconds.ToString("00") + ":" +
	                                              currentTime.Milliseconds.ToString("000");
            // The slider runs from 1 down toward 0 as the countdown falls.
            SecondСhanceDeathWindow.Instance.slider.value =(float)currentTime.TotalSeconds / maxTime;
            
            currentTime -= new TimeSpan(0, 0, 0, 0,  30);

	    }
	}

    void SuccessTap()
    {
        isClick = true;
        restorePlayer();
        SecondСhanceDeathWindow.Instance.Close();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            // The bonus items go into the player's inventory, after health and stamina are
            // restored.
            player.GetComponent<CharInventory>().AidKit += countBonusAid;
            player.GetComponent<CharInventory>().EnergyDrink += countBonusEnergy;
        }

        Instantiate(success);
        if (TapContinueWindow.Instance)
        {
            TapContinueWindow.Instance.countAid.text = countBonusAid.ToString();
            TapContinueWindow.Instance.countEnergy.text = countBonusEnergy.ToString();
        }
    }
}
