/*
 * Moves a character toward a target with a NavMeshAgent. Each frame, the target's position becomes
 * the agent's destination, and the agent's desired velocity goes to the character's Move without
 * crouch or jump. With no target, the character is given zero movement.
 */
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (NavMeshAgent))]
    [RequireComponent(typeof (GTAThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent { get; private set; }           
        public GTAThirdPersonCharacter character { get; private set; } 
        public Transform target;                                        


        private void Start()
        {

			agent = GetComponentInChildren<NavMeshAgent>();
			character = GetComponent<GTAThirdPersonCharacter>();

			// The agent moves the position while the character handles facing.
			agent.updateRotation = false;
			agent.updatePosition = true;
        }

        private void Update()
        {
            if (target != null)
            {
				agent.SetDestination(target.position);
				character.Move(agent.desiredVelocity, false, false);
			}
            else
            {
                character.Move(Vector3.zero, false, false);
            }
        }

        /// <summary>
        /// Passing null makes Update stop the character on the next frame.
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
