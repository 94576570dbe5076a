using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/** \class AchievementsUI AchievementsUI.cs
 * Handles contro of achievements in UI
*/
public class AchievementsUI : MonoBehaviour {
	public ProfileWindow profileWindowHorizontal; /**< The horizontal version of the profile window */
	public ProfileWindow profileWindowVertical;  /**< The vertical version of the profile window */
	private ProfileWindow profileWindow;  /**< The profile window in use */

	/** The achievement panel that displays when the user has achieved something */
	public AchievementPanel notification;
	/** If true, the achievements debug panel opens at start */
	public bool debug=false;

	/** The instance of the class*/
	public static AchievementsUI Instance;
	Vector2 scrollPos;
	Canvas canvas;

	void Awake ()
	{
		// Keeps one instance across scene loads. A later copy destroys its own GameObject.
		if (Instance != null) {
			Destroy(this.gameObject);
		}
		else {
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		// Still runs on a copy being destroyed, since Destroy takes effect at the end of the
		// frame.
		canvas=GetComponent<Canvas>();
	}

	/** Uses for initialization */
	void Start () {
		// Orientation is chosen once at start. A square screen uses the horizontal window, and
		// later rotation does not switch windows.
		profileWindow = (Screen.height <= Screen.width)? profileWindowHorizontal : profileWindowVertical;
		notification.gameObject.SetActive(false);

		//Load our achievements from Achievements Manager
		AchievementsManager.LoadAchievements();
		//Setup the notifications
		AchievementsManager.OnUnlock += ShowNotify;
		// Handlers are added in Start with no matching removal, so each instance that reaches
		// Start subscribes.
		AchievementsManager.OnLevelUp += ShowLevelUpNotify;
	}

	// Update is called once per frame
	void Update () {
		if (UIManager.isTopWindow (canvas) && Input.GetKeyDown (KeyCode.Escape)) {
			CloseProfileWindow();
		}
	}

	/** Show a notification each time an achievement is obtaned */
	public void ShowNotify(Achievement ach)
	{
		// Tapping the notification opens the profile window through the surviving Instance, not
		// this object.
		UINotification.ShowNotification (null, XLocalization.Get ("Achievement obtained") + "\n" + XLocalization.Get (ach.name), 3.0f, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
	}

	/** Show a notification each time the player levels up */
	public void ShowLevelUpNotify(int level)
	{
		// Levels are stored zero-based, so stored level 4 is shown as "5". The debug panel below
		// applies the same +1.
		string message = XLocalization.Get ("Level Up!") + "\n" + XLocalization.Get ("Your level now is") + " " + (level + 1).ToString ();
		UINotification.ShowNotification (null, message, 3.0f, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
	}

	/** Shows the achievements window (notice it automatically recalculates the position of each item */
	public void ShowProfileWindow()
	{
		profileWindow.gameObject.SetActive(true);
		profileWindow.Setup();
		UIManager.SetToFront(canvas);

		// Opening pauses the app, and CloseProfileWindow unpauses it.
		AppInfo.Instance.Pause = true;
	}

	/** Close the achievements window */
	public void CloseProfileWindow()
	{
		profileWindow.gameObject.SetActive(false);

		AppInfo.Instance.Pause = false;

		UIManager.Remove (canvas);
	}


	void OnGUI()
	{
		if (!debug) return;
		GUI.Label (new Rect (0, 0, 100, 50), "Achievements Debug Mode");
		if (AchievementsManager.achs.Count > 0) {
			// Each achievement row is 30 pixels high, so the scroll content height is 30 × count.
			// The view shows half the screen height.
			scrollPos = GUI.BeginScrollView (new Rect (0.0f, 50.0f, Screen.width / 5, Screen.height / 2), scrollPos, new Rect (0, 0, Screen.width / 5, 30 * AchievementsManager.achs.Count), false, true);
			for (int i = 0; i < AchievementsManager.achs.Count; i++)
				if (GUI.Button (new Rect (0.0f, 30.0f * i, Screen.width / 5, 30), AchievementsManager.achs [i].id + " : " + AchievementsManager.achs [i].CurrentProgress + "/" + AchievementsManager.achs [i].MaxProgress))
					AchievementsManager.AddProgress (AchievementsManager.achs [i].id, 1);
			GUI.EndScrollView (true);
		}
		if (GUI.Button (new Rect (Screen.width-Screen.width/5, 0, Screen.width/5, 50), AchievementsManager.CurrentXP + "/" + AchievementsManager.XPToNextLevel + "\n Player Level: " + (AchievementsManager.CurrentLvl+1) )) {
			// Grants a large fixed amount of XP per click for testing level-up notices.
			AchievementsManager.AddXP(10000);
			Debug.Log ("Added 10000 XP");
		}
		if (GUI.Button (new Rect (Screen.width-Screen.width/5, 50, Screen.width/5, 50), "Gold: "+AchievementsManager.CurrentGold)) {
			AchievementsManager.AddGold(10000);
			Debug.Log ("Added 10000 Gold");
		}
	}

	/** Shows the shop button, usually is used in the achievements panel in order to buy new equipment */
	public void ShopButton_OnClick ()
	{
		ShopUI.Show ();
		
		FB.LogAppEvent("OpenShop");
	}
	
	/** Shows the sharing panel with the player's experience points. */
	public void ShareButton_OnClick() {
		//Show sharing panel
		SharingUI.Instance.Show("Share with friends", string.Empty, string.Empty, string.Format("I got {0} experience points in this game", AchievementsManager.CurrentXP.ToString()));
	}
	
	/** Shows the leaderboard panel. */
	public void LeaderboardButton_OnClick() {
		//Show leaderboard panel
		MultiplayerPanel.ShowLeaderboard();
	}
}
