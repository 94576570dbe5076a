/*
 * A quest item that reports success as soon as a collider tagged Player enters its trigger. The
 * countdown field is only reset to its maximum in Start.
 */
using UnityEngine;

public class EQI_DufuseBomb : EventQuestItem
{
    #region Private Variables
    [SerializeField]
    private GameObject _explosionPrefab;

    private float _bombTimerCurrent;

    [SerializeField]
    private float _bombTimerMax=120;
    #endregion

    #region MonoBehaviour Callbacks

    void Start()
    {
        _bombTimerCurrent = _bombTimerMax;

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            OnEnd(true);
        }
    }

    #endregion

    protected void OnEnd(bool result)
    {
        base.OnEnd(result);
    }
}
