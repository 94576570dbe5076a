/*
 * Shows a single leaderboard panel. ShowLeaderboard creates it from the MultiplayerPanel prefab
 * when none exists, recolors its headers, pauses the app and brings its canvas to the front
 * through UIManager. Close, the Escape key while the panel is the top window, or CloseLeaderBoard
 * unregisters the canvas and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class MultiplayerPanel : MonoBehaviour
{
	public static MultiplayerPanel Instance;
	static Canvas canvas;

	[SerializeField]
	List<Text> _replaceColoredToText = new List<Text>();

	const string PREFAB_NAME = "MultiplayerPanel";

	/// <summary>
	/// Awake runs during Instantiate, so Instance and the shared canvas are set before
	/// ShowLeaderboard continues; any second copy destroys itself.
	/// </summary>
	private void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
			Destroy((gameObject));

		canvas = Instance.GetComponent<Canvas>();
		UIManager.SetToFront(canvas);
	}

	private void Update()
	{
		if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
			Close();
	}

	public static void ShowLeaderboard()
	{
		// A destroyed panel compares equal to null under Unity's object equality, so a closed
		// panel is built again.
		if (Instance == null)
		{
            var pref = Resources.Load<MultiplayerPanel>(PREFAB_NAME);
            if (pref != null)
            {
                var leaderboard = GameObject.Instantiate(pref);
                Instance = leaderboard;
            }
            else
            {
                Debug.LogError("[MultiplayerPanel] Missing prefab");
            }
        }

		foreach (var header in Instance._replaceColoredToText)
			header.color = MultiplayerSettings.Instance.TitleColor;

		AppInfo.Instance.Pause = true;

		UIManager.SetToFront(canvas);
	}

	public static void CloseLeaderBoard()
	{
		if(Instance != null)
		{
			Instance.Close();
			UIManager.Remove(canvas);
		}
	}

	public void Sharing()
	{
		var sharing = SharingUI.Instance;
		var text = XLocalization.Get ("Your score") + " " + Multiplayer.Users.ScoreRealUser.ToString ();
		var imagePath = string.Empty;
		// The image path and URL stay empty, and both sharing callbacks only print a message.
		var url = string.Empty;
		var mailBody = XLocalization.Get ("My score in this game") + " " + Multiplayer.Users.ScoreRealUser.ToString ();
		sharing.Show (text, imagePath, url, mailBody, delegate(IShareResult result) {
			print ("Facebook sharing complete");
		}, delegate(bool success) {
			print ("Twitter sharing complete");
		});
	}

	public void AchievementsButton()
	{
		if(AchievementsUI.Instance != null)
			AchievementsUI.Instance.ShowProfileWindow();
	}

	public void Close()
	{
		UIManager.Remove(canvas);
		Destroy(gameObject);
	}
}
