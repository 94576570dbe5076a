/*
 * Makes an NPC follow the player through a state machine run by a coroutine, while Update turns
 * the current stage into movement. The NPC starts with its character controller and AI disabled.
 * Once the player comes within startFollowRadius the controller is enabled and the stage becomes
 * FOLLOW, which holds while the player stays active and within maxFollowRadius. Leaving that range
 * switches to LOST until the player is farther than maxFollowRadius, after which the cycle
 * restarts from NONE.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.Events;

public class FollowToPlayerNPC : MonoBehaviour {
    public enum STAGE
    {
        NONE,
        FOLLOW,
        LOST
    };

	public float startFollowRadius = 4f;
	public float maxFollowRadius = 10f;
	AICharacter ai;
	Transform player;
	Transform m_transform;
    GTAThirdPersonCharacter tpc;
    public STAGE stageNPC;

    [System.Serializable]
    public class EventTargetPlayer : UnityEvent<GameObject> {}
    public EventTargetPlayer OnTargetToMainPlayer;
    public EventTargetPlayer OnLostTargetToMainPlayer;

    Coroutine followCoruntine;

	void Awake () {
		ai = GetComponent<AICharacter>();
		m_transform = transform;
        tpc = GetComponent<GTAThirdPersonCharacter>();
	}

	void Start () {
        tpc.SetIsStandable(false);
        tpc.enabled = false;
		ai.enabled = false;
		// The player comes from the CharParameters_Kostil instance; Update and the coroutine look
		// it up again by type if the reference is lost.
		player = CharParameters_Kostil.inst.transform;
        followCoruntine = StartCoroutine("FollowCorutine");
	}

	void OnDestroy() {
        if (followCoruntine != null)
		    StopCoroutine(followCoruntine);
        if (tpc)
            tpc.Move(Vector3.zero, false, false);
	}

	void Update () {
		if(!player)
			player = GameObject.FindObjectOfType<CharParameters_Kostil>().transform;
		if(!player.gameObject.activeSelf)
        {
            tpc.Move(Vector3.zero, false, false);
			return;
        }

        // Stops within 1.5 units of full 3D distance, otherwise steers on the horizontal plane.
        // The half-speed branch covers large height gaps: with the player 1.6 away but only 0.8
        // away horizontally, delta is normalized and scaled to 0.5.
        if(stageNPC==STAGE.FOLLOW)
        {
            Vector3 playerPos = player.position;
            if (Vector3.Distance(transform.position, playerPos) <= 1.5f)
            {
                tpc.Move(Vector3.zero, false, false);
            }
            else
            {
                Vector3 delta = playerPos - transform.position;
                delta.y = 0f;
                if (delta.magnitude < 1f)
                    tpc.Move(delta.normalized * 1f / 2f, false, false);
                else
                    tpc.Move(delta.normalized * 1f, false, false);
            }
        }
        else tpc.Move(Vector3.zero, false, false);

    }

    IEnumerator FollowCorutine()
    {
        bool playerActive;

        while (true)
        {
            if (stageNPC != STAGE.NONE)
                stageNPC = STAGE.NONE;
            if (!player)
                player = GameObject.FindObjectOfType<CharParameters_Kostil>().transform;
            if (player)
            {
                if (player.gameObject.activeSelf)
                {
                    while (true)
                    {
                        // Polled once per second until the player is within startFollowRadius.
                        if((Vector3.Distance(transform.position, player.position) <= startFollowRadius))
                        {
                            tpc.SetIsStandable(true);
                            tpc.enabled = true;
                            // GetPersistentEventCount counts only inspector-assigned listeners, so
                            // listeners added only through AddListener do not make these events
                            // fire.
                            if(OnTargetToMainPlayer!=null && OnTargetToMainPlayer.GetPersistentEventCount() > 0)
                                OnTargetToMainPlayer.Invoke(gameObject);
                            break;
                        }
                        yield return new WaitForSeconds(1f);
                    }
                    while (true)
                    {
                        if (!player)
                            player = GameObject.FindObjectOfType<CharParameters_Kostil>().transform;
                        playerActive = false;
                        if (player != null && player.gameObject.activeSelf)
                            playerActive = true;
                        // FOLLOW is re-confirmed every half second; a missing or inactive player,
                        // or a distance over maxFollowRadius, ends following.
                        if (playerActive && Vector3.Distance(transform.position, player.position) <= maxFollowRadius)
                        {
                            if (stageNPC != STAGE.FOLLOW)
                                stageNPC = STAGE.FOLLOW;

                            yield return new WaitForSeconds(0.5f);
                        }
                        else
                        {
                            if (OnLostTargetToMainPlayer != null && OnLostTargetToMainPlayer.GetPersistentEventCount() > 0)
                                OnLostTargetToMainPlayer.Invoke(gameObject);
                            break;
                        }
                    }
                    while (true)
                    {
                        // While LOST, the target event repeats each second as long as the player
                        // is back within maxFollowRadius, but the stage stays LOST. Only moving
                        // beyond that radius breaks out, after which the outer loop resets to NONE
                        // and again waits for startFollowRadius.
                        if (stageNPC != STAGE.LOST)
                            stageNPC = STAGE.LOST;
                        if (!player)
                            player = GameObject.FindObjectOfType<CharParameters_Kostil>().transform;
                        if (!player || !player.gameObject.activeSelf)
                        {
                            yield return new WaitForSeconds(1f);
                            continue;
                        }
                        if (Vector3.Distance(transform.position, player.position) <= maxFollowRadius)
                        {
                            if (OnTargetToMainPlayer != null && OnTargetToMainPlayer.GetPersistentEventCount() > 0)
                                OnTargetToMainPlayer.Invoke(gameObject);
                        }
                        else
                            break;

                        yield return new WaitForSeconds(1f);
                    }
                }
            }
            yield return new WaitForSeconds(1f);
        }
        
    }

	/// <summary>
	/// Green shows the radius that starts following, red the radius beyond which following is lost.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = new Color (0, 1, 0, 1);
		Gizmos.DrawWireSphere (transform.position, startFollowRadius);
		Gizmos.color = new Color (1, 0, 0, 1);
		Gizmos.DrawWireSphere (transform.position, maxFollowRadius);
	}
}
