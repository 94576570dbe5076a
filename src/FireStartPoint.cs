/*
 * Starts the fire quest when the player enters this trigger. It turns on the damage areas and this
 * point's own collider and renderer, and reveals the quest NPCs through the helper. It then
 * deactivates itself so it fires once.
 */
using UnityEngine;
using System.Collections;

public class FireStartPoint : MonoBehaviour {

    public FireQuestHelper fireQuestHelper;
    public GameObject damageAreas;

    Transform player;

    Coroutine corutineFindPlayer;
    void Start()
    {
        corutineFindPlayer = StartCoroutine("FindPlayer");
    }

    void OnDisable()
    {
        StopCoroutine(corutineFindPlayer);
    }

    /// <summary>
    /// Retries the player lookup every second until an object is tagged Player.
    /// </summary>
    IEnumerator FindPlayer()
    {
        while(true)
        {
            if (player == null)
            {
                GameObject found = GameObject.FindGameObjectWithTag("Player");
                if (found != null)
                    player = found.transform;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // The player reference comes from the once-per-second lookup, so an entry before the first
        // successful lookup is ignored; matching on the collider's root lets any child collider of
        // the player count.
        if (player == col.transform.root && this.enabled)
        {
            //передать FireQuestHelper, что точка активирована
            damageAreas.SetActive(true);
            GetComponent<SphereCollider>().enabled = true;
            GetComponent<MeshRenderer>().enabled = true;
            fireQuestHelper.SetActiveIndicators();
            gameObject.SetActive(false);
        }
    }
}
