/*
 * Cycles a UI Text through localized strings from locKeys, starting at a random key and advancing
 * every changeTime seconds. Meanwhile a looping LeanTween fades the text's alpha, and Stop ends
 * both and restores the colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class RandomText: MonoBehaviour
{
	public string[] locKeys;
	public float changeTime = 3f;
	Text m_Text;

	void Awake ()
	{
		m_Text = GetComponent<Text>();
	}

	void OnEnable()
	{
		if (locKeys.Length == 0)
			return;

		// Clears any earlier loop so re-enabling does not run two text cycles at once.
		StopAllCoroutines();
		StartCoroutine(ChangeText());
	}
	
	IEnumerator ChangeText()
	{
		int currentWord = UnityEngine.Random.Range(0, locKeys.Length);

		// Saved here so Stop can restore the colour after removing the fade.
		startColor = m_Text.color;
		Color c = startColor;
		c.a = 0f;

		tween = LeanTween.colorText(m_Text.GetComponent<RectTransform>(), c, changeTime * 0.5f)
				.setEase(LeanTweenType.easeInBack)
				.setLoopPingPong()
				.setDelay(changeTime * 0.5f);

		while (true)
		{
			m_Text.text = XLocalization.Get(locKeys[currentWord]);

			if (currentWord < locKeys.Length - 1)
				currentWord++;
			else
				currentWord = 0;
			yield return new WaitForSeconds(changeTime);
		}
	}

	LTDescr tween ;
	Color startColor;
	
	public void Stop()
	{
		StopAllCoroutines();
		if (tween != null)
			LeanTween.removeTween(tween.id);
		m_Text.color = startColor;
	}
}
