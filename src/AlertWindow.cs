/*
 * Shows a modal alert: Show instantiates the AlertWindow prefab from Resources, sets its localized
 * text and registers its canvas with UIManager, and the OK button calls Close, which unregisters
 * the canvas and destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : MonoBehaviour
{
	public Button okButton;
	public Text alertText;

	public static AlertWindow Show(string text)
	{
		var pref = Resources.Load<AlertWindow>("AlertWindow");
		var alert = Instantiate(pref);

		text = XLocalization.Get(text);
		UIManager.SetToFront(alert.GetComponent<Canvas>());

        alert.transform.localScale = Vector3.one;
        alert.transform.SetAsLastSibling();
        alert.okButton.onClick.AddListener(() => alert.Close());
		alert.alertText.text = text;

		return alert;
	}

	void Close()
	{
		UIManager.Remove(GetComponent<Canvas>());
		Destroy(gameObject);
	}
}
