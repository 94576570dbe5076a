/*
 * Makes the character run from its AttackTarget to random navmesh points until the target is gone
 * or farther than escapeDistance, then returns to the previous state at walking speed.
 * Vector3.zero in FollowPoint means no destination.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    /// <summary>
    /// behaviour for Escaping from enemy...
    /// </summary>
    public class EscapeAIBehaviour : AIBehaviour
    {
        public EscapeAIBehaviour(AICharacter character)
            : base(character)
        {
        }

        /// <summary>
        /// Update action triggered on fixed update.
        /// </summary>
        public override void OnFixedUpdate()
        {
            // если убежал на безопасное расстояние...
            if (_characterAI.AttackTarget == null ||
                Vector3.Distance(_characterAI.AttackTarget.position, _transform.position) > _characterAI.escapeDistance)
            {
                // Once safe it goes back to the previous state, and the follow point is cleared so
                // the next escape starts with a fresh point.
                _characterAI.ChangeState(_characterAI.PreviousState);
                _characterAI.FollowPoint = Vector3.zero;
                _characterAI.CurrentSpeed = _characterAI.walkSpeed;
                return;
            }

            // A new point is picked when there is none or when within 1 unit of the current one; a
            // failed search returns zero, so the next step searches again.
            if (_characterAI.FollowPoint == Vector3.zero)
                _characterAI.FollowPoint = GetRandomWayPoint();
            else if ((_transform.position - _characterAI.FollowPoint).magnitude < 1.0f)
                _characterAI.FollowPoint = GetRandomWayPoint();
            // Running speed is set on every step of the escape.
            _characterAI.CurrentSpeed = _characterAI.runSpeed;
        }
    }
}
