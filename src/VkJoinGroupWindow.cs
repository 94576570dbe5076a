/*
 * Shows a dialog with a message and up to three buttons. Each action button runs its callback and
 * then closes the dialog, and buttons with a null callback are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class VkJoinGroupWindow : MonoBehaviour
{
	public Button redirectButton;
	public Button joinButton;
	public Button closeButton;
	public Text alertText;

	public static VkJoinGroupWindow Show(string text, Action OnRedirect, Action OnJoinGroup)
	{
		// The prefab is loaded from Resources and its canvas is brought to the front by UIManager;
		// Close removes the canvas from UIManager before destroying the window.
		var alert = Instantiate(Resources.Load<VkJoinGroupWindow>("VkjoinGroupWindow"));
		UIManager.SetToFront(alert.GetComponent<Canvas>());

		alert.transform.localScale = Vector3.one;

		if (OnRedirect == null)
			alert.redirectButton.gameObject.SetActive(false);

		if (OnJoinGroup == null)
			alert.joinButton.gameObject.SetActive(false);

		alert.redirectButton.onClick.AddListener(
			() => {
				if (OnRedirect != null)
					OnRedirect();
				alert.Close();
			}
			);;

		alert.joinButton.onClick.AddListener(
			() => {
				if (OnJoinGroup != null)
					OnJoinGroup();
				alert.Close();
			}
			);

		alert.closeButton.onClick.AddListener(
			() => alert.Close()
			);

		alert.alertText.text = text;

		return alert;
	}

	void Close()
	{
		UIManager.Remove(GetComponent<Canvas>());
		Destroy(gameObject);
	}
}
