/*
 * Starts the cutscene at cutsceneIndex the first time a Player-tagged collider enters this
 * trigger; later entries do nothing.
 */
using UnityEngine;

public class CutsceneStartOnTrigger : MonoBehaviour
{
    public int cutsceneIndex;
    private bool triggered;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player") && !triggered)
        {
            CutsceneController.Instance.PlayCutscene(cutsceneIndex);
            triggered = true;
        }
    }
}
