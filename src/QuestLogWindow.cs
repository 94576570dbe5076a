/*
 * Shows the current quest log text when created and destroys itself on close; it needs
 * QuestLogSystem.Instance to be set already.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestLogWindow : MonoBehaviour
{
    [SerializeField]
    private Text _logText;

    private void Awake()
    {
        SetLogText();
    }

    private void SetLogText()
    {
        _logText.text = QuestLogSystem.Instance.Log;
    }

    public void ClosePanel()
    {
        Destroy(gameObject);
    }
}
