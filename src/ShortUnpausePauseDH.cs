/*
 * On start, clears the app-wide pause flag, then sets it again unpauseTime seconds later through
 * Invoke.
 */
using UnityEngine;

public class ShortUnpausePauseDH : MonoBehaviour {
    [SerializeField]
    private float unpauseTime;
    private void Start()
    {
        Unpause();
        Invoke ("Pause", unpauseTime);
    }

    private void Unpause()
    {
        AppInfo.Instance.Pause = false;
    }
    private void Pause()
    {
        AppInfo.Instance.Pause = true;
    }
}
