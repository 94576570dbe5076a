/*
 * Modal yes/no prompt built from the DialogWindow prefab in Resources. Show instantiates it in
 * front via UIManager and wires both buttons to run their optional callback and then close. While
 * the dialog exists it holds AppInfo paused; Close removes it from UIManager, clears the pause and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour {
	
	public Button acceptButton;
    public Button discardButton;

    public Text questionText;

    public delegate void AcceptHadler();
    public delegate void DiscardHandler();

    void Update()
    {
        // Re-asserting pause every frame keeps the game paused even if other code clears the flag
        // while the dialog is open.
        AppInfo.Instance.Pause = true;
    }
    
    public static DialogWindow Show(string text, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null ) 
	{
		DialogWindow window = Resources.Load<DialogWindow>("DialogWindow");
		window = Instantiate<DialogWindow>(window);
        UIManager.SetToFront(window.GetComponent<Canvas>()); 
        window.transform.localScale = Vector3.one;
		window.transform.SetAsLastSibling ();

		// The callback runs before Close, so it still sees the game paused; a null callback just
		// closes the dialog.
		window.acceptButton.onClick.AddListener (delegate() {               
            if (OnAccept != null)
				OnAccept();
			window.Close();
		});
		window.discardButton.onClick.AddListener (delegate() {           
            if (OnDiscard != null)
				OnDiscard();
			window.Close();
		});
        window.questionText.text = text;
        AppInfo.Instance.Pause = true ;    
        return window;
    }

	private void Close()
	{
        UIManager.Remove(GetComponent<Canvas>());                         
        AppInfo.Instance.Pause = false;
        // Disabling first stops Update from setting pause again before Destroy takes effect at the
        // end of the frame.
        enabled = false;
        Destroy (gameObject);
    }
}
