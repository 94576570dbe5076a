/*
 * Shows a modal accept/discard dialog built from a Resources prefab and keeps the app paused while
 * it is open. Show wires each button to run its optional callback and then Close, which
 * unregisters the canvas, clears the pause and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowExpPoint : MonoBehaviour
{
    public Button acceptButton;
    public Button discardButton;
    public Text questionText;


    /// <summary>
    /// Sets the pause again every frame, so anything that clears it while the dialog is open is
    /// overridden on the next frame.
    /// </summary>
    void Update ()
    {                
        AppInfo.Instance.Pause = true;        
    }

    public delegate void AcceptHadler();

    public delegate void DiscardHandler();

    public static DialogWindowExpPoint Show(string text,AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        DialogWindowExpPoint prefab = Resources.Load<DialogWindowExpPoint>("DialogWindowExpPoint");
        DialogWindowExpPoint dialogWindow = Instantiate(prefab);
        UIManager.SetToFront(dialogWindow.GetComponent<Canvas>());

        dialogWindow.transform.localScale = Vector3.one;
        dialogWindow.transform.SetAsLastSibling();

        dialogWindow.acceptButton.onClick.AddListener(() =>
        {
            if(OnAccept != null)
            {
                OnAccept();
            }

            dialogWindow.Close();
        });

        dialogWindow.discardButton.onClick.AddListener(() =>
        {
            if(OnDiscard != null)
            {
                OnDiscard();
            }

            dialogWindow.Close();
        });

        dialogWindow.questionText.text = text;
        AppInfo.Instance.Pause = true;
        return dialogWindow;
    }

    void Close()
    {
        UIManager.Remove(GetComponent<Canvas>());
        AppInfo.Instance.Pause = false;
        // Disabled before Destroy, which only takes effect at the end of the frame, so Update
        // cannot set the pause again after Close has cleared it.
        enabled = false;
        Destroy(gameObject);
    }
}
