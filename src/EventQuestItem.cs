/*
 * Base for quest steps. Subclasses call OnEnd with success or failure, which raises OnEndItem when
 * a handler is subscribed.
 */
using UnityEngine;

public class EventQuestItem : MonoBehaviour
{
    #region Delegates and Events
    public delegate void OnEndItemDelegate(bool result);
    public event OnEndItemDelegate OnEndItem;
    #endregion

    #region MonoBehaviour Callbacks

    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
    protected void OnEnd(bool result)
    {
        if (OnEndItem != null)
            OnEndItem(result);
    }
}
