/*
 * Dialogue window that shows the steps of a TalkingWithNPC conversation as typed-out text. Show
 * instantiates the prefab from Resources only when no window exists and brings its canvas to the
 * front. While enabled, the window listens to the conversation's start, step and end events. It
 * types each step's localized message at _talkingSpeed characters per second and closes itself
 * when the talk ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;

public class TalkingUI : MonoBehaviour
{
    [SerializeField]
    private Text _talkingText;
    [SerializeField]
    private float _talkingSpeed = 30f;
    private TalkingWithNPC _talkingWithNPC;
    private static TalkingUI _instance;

    void Awake()
    {
        // Looked up in Awake and used by OnEnable/OnDisable, so a TalkingWithNPC must exist before
        // the window is created.
        _talkingWithNPC = FindObjectOfType<TalkingWithNPC>();
    }
    void OnEnable()
    {
        _talkingWithNPC.OnStartTalking.AddListener(OnStartTalking);
        _talkingWithNPC.OnEndTalking.AddListener(OnEndTalking);
        _talkingWithNPC.OnNextStep.AddListener(OnNextStep);
    }
    void OnDisable()
    {
        _talkingWithNPC.OnStartTalking.RemoveListener(OnStartTalking);
        _talkingWithNPC.OnEndTalking.RemoveListener(OnEndTalking);
        _talkingWithNPC.OnNextStep.RemoveListener(OnNextStep);
    }
    void OnStartTalking()
    {
    }
    void OnEndTalking()
    {
        Close();
    }
    void OnNextStep(TalkingWithNPC.TalkingStep step)
    {
        // Stops the previous message's typing so two messages never interleave.
        StopAllCoroutines();
        StartCoroutine(PrintMessage(step.message));
    }

    public static void Show()
    {
        if (_instance != null) return;
        _instance = Instantiate(Resources.Load<TalkingUI>("TalkingUI"));

        UIManager.SetToFront(_instance.GetComponent<Canvas>());
    }
    public void NextStepButton()
    {
        _talkingWithNPC.NextStep();
    }

    IEnumerator PrintMessage(string message)
    {
        _talkingText.text = string.Empty;
        // The step message is a localization key; the translated text is what gets typed.
        message = XLocalization.Get(message);
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            stringBuilder.Append(message[i]);
            _talkingText.text = stringBuilder.ToString();
            yield return new WaitForSeconds(1f / _talkingSpeed);
        }
    }
    public void Close()
    {
        // Clearing the static instance lets Show open a new window later.
        _instance = null;
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
