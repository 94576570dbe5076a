/*
 * Every second, after a one-second delay, gives this object's CarrybleObject to each nearby
 * character that has both the user-control and character components and holds nothing.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class AutoTakeObject : MonoBehaviour 
{
    void Start () 
    {
        InvokeRepeating("Work", 1, 1);
	}
	
	private void Work () 
    {
        // Half extents of 2 make a 4-unit, axis-aligned cube centred here.
        var col = Physics.OverlapBox(transform.position, Vector3.one * 2);
        foreach (var item in col)
        {
            if(item.GetComponent<GTAThirdPersonUserControl>() && item.GetComponent<GTAThirdPersonCharacter>() 
                && item.GetComponent<GTAThirdPersonCharacter>().ObjectInHand == null)
            {
                item.GetComponent<GTAThirdPersonCharacter>().ObjectInHand = GetComponent<CarrybleObject>();
            }
        }
	}

}
