/*
 * Provides an IMGUI debug panel whose buttons shift the daily fake leaderboard, open or close the
 * leaderboard panel, and log a random nickname from the name list.
 */
using UnityEngine;
using MiniJSON;
using System;

public class DemoMultiplayer : MonoBehaviour
{
	public Multiplayer.Users.Period periodTop = Multiplayer.Users.Period.DEBUG;

	public int countTop = 10;

	string username = string.Empty;

	#region MonoBehaviour

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnGUI()
	{
		// ChangeTop does nothing unless the player's XP has moved since the last recorded value.
		if (GUILayout.Button("Change Top"))
			Multiplayer.Users.Instance.ChangeTop(Multiplayer.Users.Period.DAY);
		if (GUILayout.Button("Show Leaderboard"))
			MultiplayerPanel.ShowLeaderboard();
		if (GUILayout.Button("Close Leaderboard"))
			MultiplayerPanel.CloseLeaderBoard();
		if (GUILayout.Button("Get Random name"))
		{
			username = Multiplayer.Users.Instance.GetPlayer();

			Debug.Log(username);
		}
	}

	#endregion MonoBehaviour
}
