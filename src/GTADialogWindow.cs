/*
 * Builds a modal mission dialog from a Resources prefab and keeps the game paused while it exists.
 * Show instantiates the window, brings its canvas to the front, registers it with GTAUIManager as
 * the mission-accept panel, hides buttons that have no callback and fills in the texts. Each
 * button runs its callback and then Close, which removes the canvas, unpauses and destroys the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class GTADialogWindow : MonoBehaviour
{
	public delegate void AcceptHadler ();
	public delegate void DiscardHandler ();

	public Button acceptButton;
	public Button discardButton;
	public Text expText;
	public Text goldText;
	public Text titleText;
    public Text descrText;

	public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, bool isBonus, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null) {
		GTADialogWindow window = Resources.Load<GTADialogWindow> (isBonus ? "GTADialogWindow WithBonus" : "GTADialogWindow");
		
		GTADialogWindow dialog = Instantiate (window);
		UIManager.SetToFront (dialog.GetComponent<Canvas>());

		dialog.transform.localScale = Vector3.one;
		dialog.transform.SetAsLastSibling ();

		GTAUIManager.Instance._missionAcceptWindow = dialog.GetComponent<UIManageblePanel> ();
		GTAUIManager.Instance.UIType = UIPanelState.missionAccept;

        //скрытие кнопок не обязательных
		if (dialog.discardButton)
			dialog.discardButton.gameObject.SetActive (OnDiscard != null);
		dialog.acceptButton.gameObject.SetActive (OnAccept != null);

		// взаимодействуем на кнопки
        dialog.acceptButton.onClick.AddListener(() =>
		{
			//если есть делегат очтправляется в квест
            if (OnAccept != null)
                OnAccept();

			dialog.Close ();
		});
		
		if (dialog.discardButton)
        dialog.discardButton.onClick.AddListener(() =>
        {
            if (OnDiscard != null)
                OnDiscard();

            dialog.Close();
        });

		dialog.descrText.text = descr;
		dialog.titleText.text = title;
		dialog.goldText.text = goldAward.ToString ();
		dialog.expText.text = xpAward.ToString ();

		AppInfo.Instance.Pause = true;
        return dialog;
	}
    //пауза для игры если открылс канвас диалога
	void Update(){
		// Pause is set again every frame, so if another script clears it while the dialog is open,
		// the next frame overrides that.
		AppInfo.Instance.Pause = true;
	}
    // закрытие валанчика обратно
	void Close(){
        UIManager.Remove(GetComponent<Canvas>());
		AppInfo.Instance.Pause = false;
		// Disabling the component first stops Update from setting Pause back to true before
		// Destroy takes effect at the end of the frame.
		enabled = false;
		Destroy (this.gameObject);
	}

}
