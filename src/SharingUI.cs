using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/** \class SharingUI SharingUI.cs
 * This class manages the drawing of the sharing panel.
*/
[RequireComponent(typeof(Sharing))]
public class SharingUI : MonoBehaviour {
	
	/** The sharing panel. */
	public RectTransform sharingPanel;
	/** The main panel of the sharing. */
	public RectTransform mainPanel;
	/** Shortcut to the twitter panel. */
	public RectTransform twitterPanel;

	/** The message to display. */
	public Text messageText;
	
	/** The Facebook text. */
	public Text fbText;
	/** The twitter descritpion text. */
	public Text twitterText;
	
	/** The pin input field for twitter. */
	public InputField twitterPinField;

	/** The login button. */
	public Button loginButton;

	/** The fb button. */
	public Button FBButton;
	/** The twitter button. */
	public Button TwitterButton;

	/** Image that indicates that the fb have been posted. */
	public Image FBCompleteImage;
	/** Shows that the tweet is already posted. */
	public Image TwitterCompleteImage;

	//Canvas of the UI
	private Canvas canvas;

	//Reference to the sharing singleton
	private Sharing sharing;
	
	//The name of the prefab
	private const string PREFAB_NAME = "SharingUI";

	/// <summary>
	/// This is the localisation key, not the text shown; XLocalization.Get maps it each time the
	/// property is read.
	/// </summary>
	private const string LOGIN_BUTTON_TEXT = "Touch to login";
	private string loginButtonText { get { return XLocalization.Get(LOGIN_BUTTON_TEXT); } }

	//Check wether the FB have been shared or not
	private bool FBShared=false;
	//Check wether the twitter have been shared or not
	private bool TwitterShared=false;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	private float tScale;
	
	//Singleton
	private static SharingUI instance;
	/** Gets the instance of the sharing UI. */
	public static SharingUI Instance {
		get {
			if(instance==null){
				// A SharingUI already in the scene takes precedence over loading the prefab.
				instance=GameObject.FindObjectOfType<SharingUI>();
				if(instance!=null) {
					return instance;
				}
				instance=Resources.Load<SharingUI>(PREFAB_NAME);
				// The prefab asset is replaced by its clone, so Instance always refers to a scene
				// object and never the asset itself.
				instance=Instantiate(instance);
				
				// The new clone starts hidden until Show is called.
				instance.sharingPanel.transform.gameObject.SetActive(false);
			}
			return instance;
		}
	}

	//The message to display
	private string message;

	/** \enum SHARING_STATE Description of the panel. */
	public enum SHARING_STATE
	{
		NONE,		/**< Not shown. */
		MAIN,		/**< Main panel. */
		TWITTER,	/**< Twitter tweet panel. */
	}

	/** Sharing state. */
	public SHARING_STATE STATE;

	/** Changes the state of panel. */
	void ChangeState (SHARING_STATE STATE)
	{
		this.STATE = STATE;

		// Exactly one of the two sub-panels is active in MAIN or TWITTER. In NONE, both are
		// hidden.
		mainPanel.transform.gameObject.SetActive(STATE == SHARING_STATE.MAIN);
		twitterPanel.transform.gameObject.SetActive(STATE == SHARING_STATE.TWITTER);
		switch (STATE) {
		case SHARING_STATE.MAIN:
			//Check progress of the social networks.
			UpdateFBButton(null);
			// The argument is ignored; both update methods read only the FBShared and
			// TwitterShared flags.
			UpdateTwitterButton(false);
			break;
		case SHARING_STATE.TWITTER:

			break;
		}
	}

	void Awake () 
	{
		sharing=GetComponent<Sharing>();
		canvas=GetComponent<Canvas>();
	}

	void Start () 
	{
		//Check progress of the social networks.
		UpdateFBButton(null);
		UpdateTwitterButton(false);
	}
	
	void Update () 
	{
		// Escape handling and the login label run only while the panel is open.
		if (STATE == SHARING_STATE.NONE) return;

		//Update UI for closing and sharing button
		if (UIManager.isTopWindow (canvas) && Input.GetKeyDown (KeyCode.Escape)) {
			Close();
		}
		// Once a Twitter user name is known it replaces the login prompt. This is refreshed every
		// frame, so it follows the login state.
		loginButton.GetComponentInChildren<Text>().text = Sharing.TwitterUserName.Length > 0 ? Sharing.TwitterUserName : loginButtonText;
	}
	
	//Methods
	/** Updates the fb button with the shared info. */
	void UpdateFBButton (IShareResult result) {
		if (FBShared) {
			FBButton.GetComponent<Image>().color=Color.grey;
			FBCompleteImage.enabled=true;
		}
		else{
			FBButton.GetComponent<Image>().color=Color.white;
			FBCompleteImage.enabled=false;
		}
	}

	/** Updates the twitter button with the shared info. */
	void UpdateTwitterButton (bool success) {
		if (TwitterShared) {
			TwitterButton.GetComponent<Image>().color = Color.grey;
			TwitterCompleteImage.enabled=true;
		}
		else{
			TwitterButton.GetComponent<Image>().color = Color.white;
			TwitterCompleteImage.enabled=false;
		}
	}

	/// <summary>
	/// Show the Sharing Panel
	/// </summary>
	public void Show (string message = "", string FBMessage = "", string twitterMessage = "", string postMessage = "", FacebookDelegate<IShareResult> FBDelegate = null, Twitter.PostTweetCallback TwitterCallback = null)
	{
		UIManager.SetToFront (canvas);
		
		// Each Show resets the shared flags, so the same post can be shared again on a new
		// opening.
		FBShared = false;
		TwitterShared = false;
		
		this.message = postMessage;

		sharingPanel.transform.gameObject.SetActive(true);
		ChangeState (SHARING_STATE.MAIN);

		// Old callbacks are cleared first so callbacks from an earlier Show do not fire again.
		sharing.RemoveCallbacks ();
		sharing.RegisterCallbacks (FBDelegate, TwitterCallback);

		// Registered after the caller's delegates. Registering one pair at a time lets null
		// entries (the caller's defaults, or the null passed below) skip one network.
		sharing.RegisterCallbacks (OnFBShareResult, OnTweetResult);
		sharing.RegisterCallbacks (UpdateFBButton, UpdateTwitterButton);
		// A tweet result closes the Twitter sub-panel back to MAIN, whether or not the tweet
		// succeeded.
		sharing.RegisterCallbacks (null, CloseAfterTweet);

		messageText.text = XLocalization.Get(message);
		fbText.text = XLocalization.Get(FBMessage);
		twitterText.text = XLocalization.Get(twitterMessage);

		// The pause set here is cleared outside this class; Close does not unset it.
		AppInfo.Instance.Pause = true;
	}

	/** Shows the twitter tweet panel. */
	public void ShowTwitterPanel() 
	{
		if (TwitterShared == true)
			return;

		ChangeState (SHARING_STATE.TWITTER);
	}

	/** Closes the current panel */
	public void Close () 
	{
		switch (STATE) {
		// NONE only removes the canvas from UIManager, so Close is harmless when nothing is shown.
		case SHARING_STATE.NONE:
			UIManager.Remove (canvas);
			break;
		case SHARING_STATE.MAIN:
			ChangeState (SHARING_STATE.NONE);
			UIManager.Remove (canvas);

			sharingPanel.transform.gameObject.SetActive(false);
			break;
		case SHARING_STATE.TWITTER:
			// Back from the tweet panel returns to MAIN rather than closing the whole panel.
			ChangeState(SHARING_STATE.MAIN);
			break;
		}
	}

	/** Method called when the user clicks on the fb button. */
	public void FBButton_OnClick () 
	{
		//If it's already shared, do not allow to share it again
		if (FBShared == false) 
			sharing.FBShare (message);
	}

	/** Method called when requesting a twitter login. */
	public void TwitterLoginButton_OnClick()
	{
		sharing.TwitterGetRequestToken ();
	}

	/** Method called when the pin twitter button is clicked. */
	public void TwitterPinButton()
	{
		sharing.TwitterGetAccessToken (twitterPinField.text);
	}

	/** Method called when the tweet button is posted. */
	public void TwitterPostButton()
	{
		sharing.TwitterPostTweet (message);
	}

	/// <summary>
	/// A share counts only if the user did not cancel and no error text came back.
	/// </summary>
	void OnFBShareResult(IShareResult result) { FBShared = !result.Cancelled && string.IsNullOrEmpty (result.Error); }
	void OnTweetResult(bool success) { TwitterShared = success; }
	void CloseAfterTweet(bool success) { Close (); }
}
