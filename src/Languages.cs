/*
 * Picks the localization language once per run: the app's default language if it is in the
 * supported list, otherwise the system language, otherwise English.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Languages{
	static List<string> langMap = new List<string>() {{"English"}, {"Russian"}, {"Spanish"}, {"Chinese"}, {"Japanese"}};

	static bool _wasInit = false;

	public static void Init()
	{
		if (!_wasInit)
		{
			_wasInit = true;
			var langToSet = "English";
			if (CheckLanguage(AppInfo.Instance.DefaultLanguage.ToString()))
			{
				langToSet = AppInfo.Instance.DefaultLanguage.ToString();
			}
			else if (CheckLanguage(Application.systemLanguage.ToString()))
			{
				langToSet = Application.systemLanguage.ToString();
			}

			// The index is the list position, so English gives 0 and Japanese 4; the chosen name
			// is always in the list, so it is never -1.
			XLocalization.langIndex = langMap.IndexOf(langToSet);
			XLocalization.language = langToSet;

			Debug.Log("[Languages] Language set to: " + XLocalization.language);
		}
	}

	static bool CheckLanguage(string lang) {
		var value = langMap.Find(x => x == lang);
		return (value != null);
	}
}
