/*
 * Keeps an NPC at the side of the Player-tagged character: it follows the player and, when helping
 * is enabled, joins the player's fights. The shared NPC damage event, hooked in OnEnable, picks an
 * attack target, and FixedUpdate either holds the AI on that target or falls back to following.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;

public class Ally : MonoBehaviour
{
    [SerializeField]
    private bool _isHelpingAttack;

    private Transform _ally;

    private AICharacter _ai;

    private GTAThirdPersonCharacter _tpc;

    private Transform _attackTarget;

    void Awake()
    {
        _ai = GetComponent<AICharacter>();
        _tpc = GetComponent<GTAThirdPersonCharacter>();
    }

    void Start()
    {
        _ally = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void FixedUpdate()
    {
        // Re-issues the attack only when the AI has drifted to another target. A destroyed target
        // compares null in Unity, which sends the NPC back to following.
        if (_attackTarget != null && _ai.AttackTarget != _attackTarget)
            _ai.Attack(_attackTarget);

        if(_attackTarget == null)
            _ai.Follow(_ally);
    }

    void OnEnable()
    {
        if(NPCEventMaster.Instance != null)
            NPCEventMaster.Instance.OnNPCDamaged += HelpToCharacter;
    }

    void OnDisable()
    {
        if (NPCEventMaster.Instance != null)
            NPCEventMaster.Instance.OnNPCDamaged -= HelpToCharacter;
    }

    private void HelpToCharacter(CharLife victum, GameObject damager)
    {
        if (_isHelpingAttack)
        {
            // The player was hit, so target whoever dealt the damage, unless that is this NPC
            // itself.
            if (victum.Equals(_ally.GetComponent<CharLife>()))
            {
                var targetNPC = damager.GetComponentInParent<CharLife>();
                if (targetNPC != null && !targetNPC.Equals(GetComponent<CharLife>()))
                {
                    _ai.Attack(targetNPC.transform);
                    _attackTarget = targetNPC.transform;
                }
            }

            // The player dealt the damage, so target the victim, again never this NPC.
            var damagerLife = damager.GetComponentInParent<CharLife>();
            if (damagerLife != null && damagerLife.Equals(_ally.GetComponent<CharLife>()))
            {
                if (victum != null && !victum.Equals(GetComponent<CharLife>()))
                {
                    _ai.Attack(victum.transform);
                    _attackTarget = victum.transform;
                }
            }
        }
    }
}
