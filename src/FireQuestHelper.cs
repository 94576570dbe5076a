/*
 * Drives a rescue-style quest in one of two modes, chosen by whether the carry list is filled. In
 * carry mode the listed characters get green arrows, and each must be brought into this trigger
 * while the player holds it; the quest completes once none remain. In NPC mode one follower NPC is
 * spawned at each capsule marker under the parent and stays hidden until SetActiveIndicators is
 * called. Each NPC that reaches this trigger while following is removed, and the quest completes
 * when the list empties. Update shows the end-point sphere only while something is being carried
 * or led.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireQuestHelper : MonoBehaviour
{
    public IndicateObjOnMap markBasePoint;
    public IndicateObjOnMap markEndPoint;
    [SerializeField]
    private Transform[] _characterForCarring;
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _player;
    List<AICharacter> npcs = new List<AICharacter>();

    /// <summary>
    /// Если не определен параметр Characters, то нужно заспавнить NPC от родительсго дочернего CapsuleCollider
    /// </summary>
    List<ArrowsOnCarrybles> carryableObjectsArrows = new List<ArrowsOnCarrybles>();

    /// <summary>
    /// Toggles the end marker's collider, renderer and map indicator together, so the end point is
    /// either fully visible and reachable or fully hidden.
    /// </summary>
    private void SetStateSphereEndPoint(bool state)
    {
        markEndPoint.GetComponent<SphereCollider>().enabled = state;
        markEndPoint.GetComponent<MeshRenderer>().enabled = state;
        markEndPoint.enabled = state;
    }

    private void Update()
    {
        // The player is looked up by tag each frame until found, and until then nothing else in
        // Update runs.
        if (_player == null)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p)
                _player = p.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            else
                return;
        }

        if (_characterForCarring != null && _characterForCarring.Length > 0)
        {
            if (_player.ObjectInHand != null)
                SetStateSphereEndPoint(true);
            else
                SetStateSphereEndPoint(false);
        }
        else
        {
            // The end point is shown as soon as any living NPC is in FOLLOW; destroyed entries
            // compare equal to null in Unity and are skipped.
            bool isPlayerFollowed = false;
            foreach (AICharacter n in npcs)
            {
                if (!n)
                    continue;
                FollowToPlayerNPC fp = n.GetComponent<FollowToPlayerNPC>();
                if (fp.stageNPC == FollowToPlayerNPC.STAGE.FOLLOW)
                {
                    if (!markEndPoint.enabled)
                        SetStateSphereEndPoint(true);
                    isPlayerFollowed = true;
                    break;
                }
            }
            if (!isPlayerFollowed && markEndPoint.enabled)
                SetStateSphereEndPoint(false);
        }
    }

    private AICharacter SpawnNPC(CapsuleCollider capsuleCollider)
    {
        Transform npcPrefab = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);
        Transform spawn = Instantiate(npcPrefab, capsuleCollider.transform.position, capsuleCollider.transform.rotation);
        GameObject npc = spawn.gameObject;
        npc.AddComponent<FollowToPlayerNPC>();
        npc.AddComponent<IsDieThenQuestFail>();
        npc.AddComponent<IsQuestCompleteThenDestroyGO>();
        npc.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().enabled = true;
        JoinArrow.TargetArrowNPC(npc, JoinArrow.ColorArrow.GREEN);
        RaycastHit hit;
        // Snaps the NPC to the ground if ground lies within 10 units below the marker; without a
        // hit the NPC stays at the marker's height.
        if (Physics.Raycast(capsuleCollider.transform.position, Vector3.down, out hit, 10f))
            spawn.position = hit.point;
        return npc.GetComponent<AICharacter>();
    }

    void Start()
    {
        if (_characterForCarring != null && _characterForCarring.Length > 0)
        {
            foreach (var c in _characterForCarring)
            {
                c.gameObject.SetActive(true);
                GameObject arrow = JoinArrow.TargetArrowNPC(c.GetComponentInChildren<Animator>().gameObject, JoinArrow.ColorArrow.GREEN);
                if (c.GetComponent<CarrybleObject>())
                    carryableObjectsArrows.Add(new ArrowsOnCarrybles(c.GetComponent<CarrybleObject>(), arrow));
            }
        }
        else
        {
            // Every CapsuleCollider under the parent serves as a spawn marker. The NPCs start
            // inactive, and the marker objects are destroyed once all spawns are placed.
            CapsuleCollider[] capsuleColliders = transform.parent.GetComponentsInChildren<CapsuleCollider>();
            foreach (CapsuleCollider c in capsuleColliders)
            {
                AICharacter n = SpawnNPC(c);
                npcs.Add(n);
                n.gameObject.SetActive(false);
            }
            for (int i = 0; i < capsuleColliders.Length; i++)
                Destroy(capsuleColliders[i].gameObject);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>() && col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand)
        {
            Transform carried = col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand.transform;
            Destroy(carried.gameObject);
            col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand = null;
            // Destroy is deferred, so the object just delivered is still non-null this frame and
            // must be excluded by comparison, while earlier deliveries already read as null. Any
            // other live entry means items remain, and completion waits.
            foreach (var c in _characterForCarring)
                if (c != null && c != carried)
                    return;
            var quest = GetComponentInParent<BaseQuest>();
            if (quest)
            {
                quest.Completed(true);
                GameObject.Destroy(gameObject);
            }
        }
        AICharacter ai = col.transform.root.GetComponent<AICharacter>();
        if (ai && npcs.Contains(ai) && ai.GetComponent<FollowToPlayerNPC>().stageNPC == FollowToPlayerNPC.STAGE.FOLLOW)
        {
            // Disabling first runs its OnDisable, which hides the map marker and unsubscribes from
            // quest completion before the NPC itself is destroyed.
            IsDieThenQuestFail isDie = ai.GetComponent<IsDieThenQuestFail>();
            isDie.enabled = false;
            Destroy(isDie);
            Destroy(ai.gameObject);
            RemoveNPC(ai);
        }
    }

    void AddNPC(AICharacter npc)
    {
        npcs.Add(npc);
    }

    /// <summary>
    /// Also stops the NPC's follow logic; removing the last NPC completes the parent quest and
    /// destroys this helper.
    /// </summary>
    void RemoveNPC(AICharacter npc)
    {
        npcs.Remove(npc);
        npc.GetComponent<FollowToPlayerNPC>().enabled = false;
        if (npcs.Count == 0)
        {
            var quest = GetComponentInParent<BaseQuest>();
            if (quest)
            {
                quest.Completed(true);
                GameObject.Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Hides the base marker and activates every spawned NPC that has no map indicator yet, adding
    /// one to it first.
    /// </summary>
    public void SetActiveIndicators()
    {
        markBasePoint.enabled = false;
        foreach (var npc in npcs)
        {
            var indicate = npc.gameObject.GetComponent<IndicateObjOnMap>();
            if (!indicate)
            {
                npc.gameObject.AddComponent<IndicateObjOnMap>();
                npc.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Keeps a guide arrow over one carryable: the arrow is destroyed when the object is taken and
    /// recreated on drop if none exists.
    /// </summary>
    private class ArrowsOnCarrybles
    {
        public CarrybleObject CarryObject;
        public GameObject Arrow;

        public ArrowsOnCarrybles(CarrybleObject obj, GameObject arrow)
        {
            CarryObject = obj;
            Arrow = arrow;
            CarryObject.OnDroped += OnDroped;
            CarryObject.OnTaked += OnTaked;
        }

        void OnTaked()
        {
            if (Arrow != null)
                Destroy(Arrow);
        }

        void OnDroped()
        {
            if (Arrow == null)
                Arrow = JoinArrow.TargetArrowNPC(CarryObject.GetComponentInChildren<Animator>().gameObject, JoinArrow.ColorArrow.GREEN);
        }
    }
}
