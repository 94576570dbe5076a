/*
 * Builds a daily leaderboard under textTable: the top three entries, a "..." gap row, then a
 * five-row window centred on the real player (two ahead, the player, two behind). Each row is a
 * clone of the LineLeaderBoard prefab from Resources. Its Text children named Nick, Levels and
 * Score receive rich-text strings tinted with colours from MultiplayerSettings. Ranks come from
 * list indexes as count minus index, so currentUsers is read with its last entry as rank 1.
 */
using Multiplayer;
using System.Collections; using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerLeaderboard : MonoBehaviour {
	/// <summary>
	/// Parent that receives every instantiated row; each row is appended as its last child in the
	/// order the rows are built.
	/// </summary>
	public GameObject textTable;

	/* Use this for initialization */
	void Awake() {
		// Builds the table when the object awakes; each further call to LoadKey appends another
		// nine rows, because existing rows under textTable are never cleared.
		LoadKey ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	/* Gets hex value from float value for given color component */
	string componentToHex(float component) {
		// Scales a 0..1 component to 0..255, truncating rather than rounding, and formats it as
		// uppercase hex: 0.5 gives 127.5, truncated to 127, then "7F".
		string value = ((int)(component * 255.0f)).ToString("X");
		// Pads single-digit results so each component takes two characters: 0.02 gives 5, "5",
		// then "05"; components outside 0..1 give other lengths.
		return (value.Length == 1) ? "0" + value : value;
	}

	/* Gets hex value from Color value */
	string colorToHash(UnityEngine.Color color) {
		// Uses red, green and blue only, dropping alpha, to form the #RRGGBB text that Unity
		// rich-text colour tags accept; Color(1, 0.5, 0) gives "#FF7F00".
		return "#" + componentToHex(color.r) + componentToHex(color.g) + componentToHex(color.b);
	}

	/*
	 * Loads the users information and setup the leaderboard with the values obtained.
	 */
	public void LoadKey() {
		//Get user information
		Users.Instance.ChangeTop(Users.Period.DAY);
		// Assumed size of currentUsers; every index below is derived from it, so the list must
		// hold at least count entries, with index count - 1 being first place.
		int count = 100;
		List<User> users = Users.Instance.currentUsers;

		// Clamps the player's index to 2..count-3 (2..97 here) so position - 2 and position + 2
		// stay inside 0..99. A raw index of 0 becomes 2 and 99 becomes 97; with 50 the window
		// shows ranks 48, 49, 50 (player), 51, 52.
		int position = Math.Max(2, Math.Min(Users.Instance.GetCurrentPositionRealPlayer(), count - 3));

		// The player's own row uses these static values rather than users[position], while its
		// rank still comes from position.
		string currentUsername = Users.NickNameRealUser;
		int currentScore = Users.ScoreRealUser;
		int currentLevel = Users.LevelRealUser;

		/* Load line prefab */
		GameObject lineLeaderBoard = Resources.Load("LineLeaderBoard") as GameObject;

		/* Create prefab and parent the panel */
		GameObject ctLineLeaderBoard1 = Instantiate (lineLeaderBoard);
		// Each of the nine blocks repeats the same steps: clone the prefab, fill the named Text
		// children, force unit scale, then parent the clone under textTable.
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			ctLineLeaderBoard1.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			// Text children are matched by GameObject name; any other Text in the prefab keeps its
			// authored content.
			Text[] data = ctLineLeaderBoard1.GetComponentsInChildren<Text> ();

			UnityEngine.Color firstPlaceColor = MultiplayerSettings.Instance.FirstPlace;
			String firstPlaceHex = colorToHash (firstPlaceColor);

			foreach (Text item in data) {
				// users[count - 1] is first place, shown as "1." followed by the name inside a
				// colour tag built from firstPlaceHex.
				if (item.name == "Nick") item.text = "<color=\"" + firstPlaceHex + "\">1." + users [count - 1].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + firstPlaceHex + "\">" + users [count - 1].level + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + firstPlaceHex + "\">" + users [count - 1].score + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				// Unit scale is reapplied to the row on each pass and to each label; the row's
				// value is the same every iteration.
				ctLineLeaderBoard1.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			// SetParent keeps the world-space transform by default, so the row's localScale may be
			// adjusted here to compensate for the parent's scale.
			ctLineLeaderBoard1.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard2 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard2.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			UnityEngine.Color secondPlaceColor = MultiplayerSettings.Instance.SecondPlace;
			String secondPlaceHex = colorToHash (secondPlaceColor);

			Text[] data = ctLineLeaderBoard2.GetComponentsInChildren<Text>();

			foreach (Text item in data) {
				if (item.name == "Nick") item.text = "<color=\"" + secondPlaceHex + "\">2." + users[count - 2].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + secondPlaceHex + "\">" + users[count - 2].level + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + secondPlaceHex + "\">" + users[count - 2].score + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard2.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard2.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard3 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard3.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			Text[] data = ctLineLeaderBoard3.GetComponentsInChildren<Text>();

			// Third place uses OtherPlace, unlike the first two rows, which have their own
			// colours.
			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			foreach (Text item in data) {
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">3." + users[count - 3].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + otherPlaceHex + "\">" + users[count - 3].level + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + otherPlaceHex + "\">" + users[count - 3].score + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard3.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard3.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard4 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard4.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			Text[] data = ctLineLeaderBoard4.GetComponentsInChildren<Text>();


			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			foreach (Text item in data) {
				Debug.Log("item" + item);
				Debug.Log("name:" + item.name);
				// Gap row: only Nick gets text, an ellipsis, and Levels and Score are blanked so
				// the row separates the top three from the player's window.
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">...</color>";
				if (item.name == "Levels") item.text = "";
				if (item.name == "Score") item.text = "";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard4.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard4.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard5 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard5.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			Text[] data = ctLineLeaderBoard5.GetComponentsInChildren<Text>();

			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			foreach (Text item in data) {
				// Two entries ahead of the player: index position + 2 maps to rank count -
				// position - 2, so with position 50 this is users[52] shown as 48.
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">" + (count - position - 2).ToString() + "." + users[position + 2].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position + 2].level.ToString() + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position + 2].score.ToString() + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard5.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard5.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard6 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard6.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			Text[] data = ctLineLeaderBoard6.GetComponentsInChildren<Text>();

			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			foreach (Text item in data) {
				// users[position + 1] is one rank ahead of the player, at rank count - position -
				// 1.
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">" + (count - position - 1).ToString() + "." + users[position + 1].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position + 1].level.ToString() + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position + 1].score.ToString() + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard6.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard6.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard7 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard7.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			UnityEngine.Color playerPlaceColor = MultiplayerSettings.Instance.PlayerPlace;
			String playerPlaceHex = colorToHash (playerPlaceColor);

			Text[] data = ctLineLeaderBoard7.GetComponentsInChildren<Text>();

			foreach (Text item in data) {
				// The player's rank is count - position: position 50 gives 50, position 97 gives
				// 3.
				if (item.name == "Nick") item.text = "<color=\"" + playerPlaceHex + "\">" + (count - position - 0).ToString() + "." + currentUsername + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + playerPlaceHex + "\">" + currentLevel + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + playerPlaceHex + "\">" + currentScore + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard7.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard7.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard8 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard8.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			Text[] data = ctLineLeaderBoard8.GetComponentsInChildren<Text>();

			foreach (Text item in data) {
				// Entries behind the player sit at lower indexes: users[position - 1] gets rank
				// count - position + 1, which is 51 for position 50.
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">" + (count - position + 1).ToString() + "." + users[position - 1].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position - 1].level.ToString() + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position - 1].score.ToString() + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard8.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard8.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}

		GameObject ctLineLeaderBoard9 = Instantiate(lineLeaderBoard);
		if (lineLeaderBoard != null) {
			lineLeaderBoard.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ctLineLeaderBoard9.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			UnityEngine.Color otherPlaceColor = MultiplayerSettings.Instance.OtherPlace;
			String otherPlaceHex = colorToHash (otherPlaceColor);

			Text[] data = ctLineLeaderBoard9.GetComponentsInChildren<Text>();

			foreach (Text item in data) {
				// users[position - 2] is the last row, at rank count - position + 2; the clamp on
				// position keeps this index at 0 or above.
				if (item.name == "Nick") item.text = "<color=\"" + otherPlaceHex + "\">" + (count - position + 2).ToString() + "." + users[position - 2].name + "</color>";
				if (item.name == "Levels") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position - 2].level.ToString() + "</color>";
				if (item.name == "Score") item.text = "<color=\"" + otherPlaceHex + "\">" + users[position - 2].score.ToString() + "</color>";
				Transform t = item.transform;
				Vector3 copyvector = new Vector3 (1.0f, 1.0f, 1.0f);
				ctLineLeaderBoard9.transform.localScale=copyvector;
				t.localScale=copyvector;
			}
			ctLineLeaderBoard9.transform.SetParent(textTable.transform);
		}
		else {
			/* Error */
			Debug.LogError("[MultiplayerPanel] Missing prefab");
		}
			
		// Forces unit scale on every direct child of this component's own transform, which
		// includes the rows only when textTable is this same object.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Returns a string of spaces whose length is count times 2.379, truncated: 10 gives 23 spaces,
	/// and 0 or a negative count gives an empty string.
	/// </summary>
	private string GenSeparator(int count) {
		count = (int)(count * 2.379);
		String res = String.Empty;
		for (int i = 0; i < count; i++) {
			res += " ";
		}
		return res;
	}
}
