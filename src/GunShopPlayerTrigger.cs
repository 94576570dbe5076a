/*
 * Sends true through a static event when a Player-tagged collider enters, and false when it
 * leaves.
 */
using UnityEngine;
using System;

public class GunShopPlayerTrigger : MonoBehaviour 
{
   public static Action<bool> OnPlayerInTrigger;

    void OnTriggerEnter(Collider c)
    {
        if(c.transform.tag == "Player")
        if(OnPlayerInTrigger != null)
        {
            OnPlayerInTrigger(true);
        }
    }

    void OnTriggerExit(Collider c)
    {
         if(c.transform.tag == "Player")
        if(OnPlayerInTrigger != null)
        {
            OnPlayerInTrigger(false);
        }
    }
}
