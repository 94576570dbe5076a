/*
 * Wanders the character at walking speed and picks a new random waypoint when none is set or the
 * current one is within 1 unit.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class WalkingOnSideWalkAIBehaviour : AIBehaviour
    {
        public WalkingOnSideWalkAIBehaviour(AICharacter character) : base(character)
        {
            // Vector3.zero means "no waypoint", so the first tick picks one.
            _characterAI.FollowPoint = Vector3.zero;
        }

        public override void OnFixedUpdate()
        {
            if (_characterAI.FollowPoint == Vector3.zero) _characterAI.FollowPoint = GetRandomWayPoint(20f, 1);
            else if ((_characterAI.FollowPoint - _transform.position).magnitude < 1) _characterAI.FollowPoint = GetRandomWayPoint(20f, 1);

            _characterAI.CurrentSpeed = _characterAI.walkSpeed;
        }
    }
}
