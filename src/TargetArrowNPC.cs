/*
 * Gives this NPC a marker on Start and destroys that marker along with the NPC.
 */
using UnityEngine;

public class TargetArrowNPC : MonoBehaviour
{
    public JoinArrow.ColorArrow type;

    private GameObject _arrow;
    
    void Start()
    {
        _arrow = JoinArrow.TargetArrowNPC(this.gameObject, type);
    }

    void OnDestroy()
    {
        Destroy(_arrow);
    }
}
