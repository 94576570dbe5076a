/*
 * A dialogue box created from a Resources prefab by Show, with at most one instance held in a
 * static field. On Awake it binds to the EQI_TalkWithNPC found in the scene. It types each step's
 * localized message one character at a time, advances the talk from its button, and closes itself
 * when the talk ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EQI_TalkingUI : MonoBehaviour
{
    #region Private Variables
    [SerializeField]
    private Text _talkingText;
    private EQI_TalkWithNPC _talkingWithNPC;

    private static EQI_TalkingUI _instance;

    [SerializeField]
    private float _talkingSpeed = 30;
    #endregion

    #region MonoBehaviour Callbacks
    void Awake()
    {
        this._talkingWithNPC = FindObjectOfType<EQI_TalkWithNPC>();
    }

    void OnEnable()
    {
        this._talkingWithNPC.OnStartTalking.AddListener(this.OnStartTalking);
        this._talkingWithNPC.OnEndTalking.AddListener(this.OnEndTalking);
        this._talkingWithNPC.OnNextStep.AddListener(this.OnNextStep);
    }

    void OnDisable()
    {
        this._talkingWithNPC.OnStartTalking.RemoveListener(this.OnStartTalking);
        this._talkingWithNPC.OnEndTalking.RemoveListener(this.OnEndTalking);
        this._talkingWithNPC.OnNextStep.RemoveListener(this.OnNextStep);
    }
    #endregion

    #region Misc Methods
    void OnStartTalking()
    {
    }

    void OnEndTalking()
    {
        this.Close();
    }

    void OnNextStep(EQI_TalkWithNPC.TalkingStep step)
    {
        // A new step stops any message still being typed, so two messages never write into the
        // text at once.
        this.StopAllCoroutines();
        this.StartCoroutine(this.PrintMessage(step.message));
    }

    public static void Show()
    {
        if (_instance != null) return;

        _instance = Instantiate(Resources.Load<EQI_TalkingUI>("EQI_TalkingUI"));

        UIManager.SetToFront(_instance.GetComponent<Canvas>());
    }

    public void NextStepButton()
    {
        this._talkingWithNPC.NextStep();
    }

    /// <summary>
    /// Each character waits 1/_talkingSpeed seconds; at the default of 30, a 60-character line
    /// takes about two seconds.
    /// </summary>
    IEnumerator PrintMessage(string message)
    {
        this._talkingText.text = string.Empty;
        message = XLocalization.Get(message);
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            strBuilder.Append(message[i]);
            this._talkingText.text = strBuilder.ToString();
            yield return new WaitForSeconds(1 / this._talkingSpeed);
        }
        yield return null;
    }

    public void Close()
    {
        // Clearing _instance lets the next Show call create a fresh box.
        _instance = null;
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
    #endregion
}
