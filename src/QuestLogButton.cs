/*
 * Creates a new copy of the assigned log window each time ShowLogPanel is called.
 */
using UnityEngine;

public class QuestLogButton : MonoBehaviour
{
    [SerializeField]
    private QuestLogWindow _questLogWindow;

    public void ShowLogPanel()
    {
        Instantiate(_questLogWindow);
    }
}
