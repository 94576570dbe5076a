/*
 * Cutscene overlay singleton that types text into a UI Text one character at a time and passes the
 * skip button on to CutsceneController. Instance returns the cached object, otherwise any
 * CutsceneUI already in the scene, otherwise a new instance of the "CutsceneUI" prefab from
 * Resources.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CutsceneUI : MonoBehaviour
{
    [SerializeField] private Text _cutsceneText;
    private const string PREFAB_NAME = "CutsceneUI";

    private static CutsceneUI _instance;
    public static CutsceneUI Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so after CutsceneController
            // destroys the UI the next access finds or creates a replacement.
            if (_instance == null)
            {
                CutsceneUI instance = FindObjectOfType<CutsceneUI>();
                if (instance != null)
                    _instance = instance;
                else
                {
                    CutsceneUI prefab = Resources.Load<CutsceneUI>(PREFAB_NAME);
                    _instance = Instantiate(prefab);
                }
            }
            return _instance;
        }
    }

    

    public void SkipButton_OnClick()
    {
        CutsceneController.Instance.SkipCutscene();
        // Skipping also requests an interstitial from AdsManager.
        AdsManager.Instance.ShowInterstitial1("1");
    }

    private Coroutine textCoroutine;

    public void PrintText(string text, float speed)
    {
        // A new print stops the previous one first, so at most one runs; ResetText stops it.
        if (textCoroutine != null)
            StopCoroutine(textCoroutine);
        textCoroutine = StartCoroutine(PrintMessage(text, speed));
    }

    public void ResetText()
    {

        if (textCoroutine != null)
        {
            StopCoroutine(textCoroutine);
            textCoroutine = null;
        }
        // Stops any typing in progress before clearing, so no later character can write the text
        // back.
        _cutsceneText.text = string.Empty;
    }

    /// <summary>
    /// Rebuilds the full prefix on each step, so the Text always shows the first i+1 characters.
    /// </summary>
    private IEnumerator PrintMessage(string message, float speed)
    {
        _cutsceneText.text = string.Empty;
        message = XLocalization.Get(message);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            sb.Append(message[i]);
            _cutsceneText.text = sb.ToString();
            // Real-time waits keep typing even when Time.timeScale is 0. At speed 20 each
            // character takes 0.05 s, so a 40-character line takes 2 s.
            yield return new WaitForSecondsRealtime(1f / speed);
        }
        yield return null;
    }
}
