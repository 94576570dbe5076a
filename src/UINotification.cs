/*
 * Shows short notification panels from a prefab loaded from Resources. UINotificationParameters
 * bundles a panel size, an anchor and a start animation, and its presets each return a new
 * instance. ShowNotification instantiates the prefab and calls Setup. Setup sets the icon and
 * localized text, may schedule a timed close, wires the panel button, anchors and sizes the panel,
 * offsets it by its own size in the animation direction, and tweens it back with LeanTween. A
 * click on the panel button or on this component, or a held mouse button when hideOnClickOnScreen
 * is set, destroys the notification.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UINotificationParameters {
    public enum NotificationAchor {
        TOP = 0, MIDDLE = 1, BOTTOM = 2,
    }

    public enum AnimationType {
        NONE = 0, FROMTOP = 1, FROMLEFT = 2, FROMRIGHT =3, FROMBOTTOM = 4, ALPHA = 5,
    }

    public NotificationAchor anchoredTo;
    public AnimationType startAnim;
    public Vector2 size;

        public UINotificationParameters(Vector2 size, NotificationAchor anchoredTo, AnimationType startAnim) {
            this.size = size;
            this.anchoredTo = anchoredTo;
            this.startAnim = startAnim;
        }

        /// <summary>
        /// Small presets are 400 by 100 and big ones 400 by 200; a new object per call keeps
        /// callers from sharing state.
        /// </summary>
        public static UINotificationParameters TopSmall {
            get {
                return new UINotificationParameters(new Vector2(400, 100), NotificationAchor.TOP, AnimationType.FROMTOP);
            }
        }

        public static UINotificationParameters TopBig {
            get {
                return new UINotificationParameters(new Vector2(400, 200), NotificationAchor.TOP, AnimationType.FROMTOP);
            }
        }
        public static UINotificationParameters BottomSmall {
            get {
                return new UINotificationParameters(new Vector2(400, 100), NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM);
            }
        }
        public static UINotificationParameters BottomBig {
            get {
                return new UINotificationParameters(new Vector2(400, 200), NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM);
            }
        }
        public static UINotificationParameters MiddleSmall {
            get {
                return new UINotificationParameters(new Vector2(400, 100), NotificationAchor.MIDDLE, AnimationType.NONE);
            }
        }
        public static UINotificationParameters MiddleBig {
            get {
                return new UINotificationParameters(new Vector2(400, 200), NotificationAchor.MIDDLE, AnimationType.NONE);
            }
        }
    }

public class UINotification : MonoBehaviour, IPointerClickHandler {
    private const string PREFAB_NAME = "UINotification";
    public RectTransform notificationPanel;
    public Image icon;
    public Text message;
    public delegate void UINotificationClickHandler();
    private UINotificationClickHandler onClick;
    private bool hideOnClickOnScreen;

    void Update() {
        // GetMouseButton is true on every frame a button is held, so a press already held when the
        // notification appears closes it on its first Update.
        if (Input.GetMouseButton(0) && hideOnClickOnScreen) Close();
    }

    /// <summary>
    /// A missing prefab only logs an error. A showTime of zero or less means the notification never
    /// closes by timer.
    /// </summary>
    public static void ShowNotification(Sprite icon, string message, float showTime = 0, bool hideOnClickOnScreen = false, UINotificationClickHandler onClick = null, UINotificationParameters parameters = null) {
        UINotification prefab = Resources.Load<UINotification>(PREFAB_NAME);
        if (prefab != null) {
            UINotification uiElement = Instantiate(prefab);
            uiElement.Setup(icon, message, showTime, hideOnClickOnScreen, onClick, parameters);
        } else Debug.LogError("[UINotification] Missing prefab");
    }

    private void Setup(Sprite icon, string message, float showTime = 0, bool hideOnClickOnScreen =false, UINotificationClickHandler onClick = null, UINotificationParameters parameters = null) {
        // A null icon keeps the sprite the prefab already has.
        if(icon != null)
            this.icon.sprite = icon;
        this.message.text = XLocalization.Get(message);
        this.hideOnClickOnScreen = hideOnClickOnScreen;
        this.onClick = onClick;
        // WaitForSecondsRealtime ignores Time.timeScale, so the timed close still fires when time
        // is scaled to zero.
        if (showTime > 0) StartCoroutine(CloseDelayed(showTime));
        notificationPanel.GetComponent<Button>().onClick.
            AddListener(delegate { if (onClick != null) onClick(); Close(); });

        // Needs a non-null parameters object. Each case puts pivot and both anchors on the same
        // point, so a zero anchoredPosition places the panel's top, centre or bottom edge at the
        // matching point of its parent, centred horizontally.
        switch (parameters.anchoredTo) {
            case UINotificationParameters.NotificationAchor.TOP:
                notificationPanel.pivot = new Vector2(0.5f, 1);
                notificationPanel.anchorMax = new Vector2(0.5f, 1);
                notificationPanel.anchorMin = new Vector2(0.5f, 1);
                notificationPanel.anchoredPosition = Vector3.zero; break;
            case UINotificationParameters.NotificationAchor.MIDDLE:
                notificationPanel.pivot = new Vector2(0.5f, 0.5f);
                notificationPanel.anchorMax = new Vector2(0.5f, 0.5f);
                notificationPanel.anchorMin = new Vector2(0.5f, 0.5f);
                notificationPanel.anchoredPosition = Vector3.zero; break;
            case UINotificationParameters.NotificationAchor.BOTTOM:
                notificationPanel.pivot = new Vector2(0.5f, 0);
                notificationPanel.anchorMax = new Vector2(0.5f, 0);
                notificationPanel.anchorMin = new Vector2(0.5f, 0);
                notificationPanel.anchoredPosition = Vector3.zero; break;
        }

        notificationPanel.sizeDelta = parameters.size;
        // Records the resting world position after anchoring and sizing; the tween below returns
        // the panel to it.
        Vector3 pos = notificationPanel.position;

        switch (parameters.startAnim) {
            case UINotificationParameters.AnimationType.NONE: break;
            case UINotificationParameters.AnimationType.FROMBOTTOM:
                // Offsets use the panel's size. For TopSmall the panel starts 100 units above its
                // resting place and drops back, and these equal canvas pixels only when the canvas
                // scale is 1.
                notificationPanel.position =  new Vector2(notificationPanel.position.x, notificationPanel.position.y - notificationPanel.sizeDelta.y);
                break;
            case UINotificationParameters.AnimationType.FROMLEFT:
                notificationPanel.position = new Vector2(notificationPanel.position.x - notificationPanel.sizeDelta.x, notificationPanel.position.y);
                break;
            case UINotificationParameters.AnimationType.FROMRIGHT:
                notificationPanel.position = new Vector2(notificationPanel.position.x + notificationPanel.sizeDelta.x, notificationPanel.position.y);
                break;
            case UINotificationParameters.AnimationType.FROMTOP:
                notificationPanel.position = new Vector2(notificationPanel.position.x, notificationPanel.position.y + notificationPanel.sizeDelta.y);
                break;
            // ALPHA, like NONE, leaves the position as it is here, so the tween has no distance to
            // cover.
            case UINotificationParameters.AnimationType.ALPHA: break;
        }

        // Moves the panel back over one second with an elastic overshoot, and ignoring time scale
        // keeps it moving when timeScale is zero.
        LeanTween.move(notificationPanel.gameObject, pos, 1).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
    }

    public void Close() {
        Destroy(gameObject);
    }

    IEnumerator CloseDelayed(float time) {
        yield return new WaitForSecondsRealtime(time);
        Close();
    }

    /// <summary>
    /// Handles a pointer click on this object the same way as the panel button: the handler first,
    /// then Close.
    /// </summary>
    public void OnPointerClick (PointerEventData eventData) {
        if (onClick != null) onClick();
        Close();
    }
}
