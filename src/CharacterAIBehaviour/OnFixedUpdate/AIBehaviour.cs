/*
 * Base for AI behaviours that run once per physics step. The constructor caches the AICharacter,
 * its transform and its GTAThirdPersonCharacter so every subclass shares them, and OnFixedUpdate
 * does nothing until overridden. GetRandomWayPoint gives subclasses a reachable navmesh point near
 * the character.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    /// <summary>
    /// Base class of AI behaviour on fixed update.
    /// </summary>
    public abstract class AIBehaviour
    {
        protected AICharacter _characterAI;
        protected GTAThirdPersonCharacter _characterController;
        protected Transform _transform;

        /// <summary>
        /// The controller comes from GetComponent on the character's transform and is null when
        /// that object has no GTAThirdPersonCharacter.
        /// </summary>
        public AIBehaviour(AICharacter character)
        {
            _characterAI = character;
            _transform = _characterAI.transform;
            _characterController = _transform.GetComponent<GTAThirdPersonCharacter>();
        }

        /// <summary>
        /// Loop method triggered on FixedUpdate.
        /// </summary>
        public virtual void OnFixedUpdate()
        {
        }

        /// <summary>
        /// Gets the random way point by iterative search in the circle with the radius range.
        /// </summary>
        protected Vector3 GetRandomWayPoint(float radius = 20, int areaMask = 1)
        {
            // A random point inside the unit circle is laid flat on X/Z and scaled by the radius,
            // e.g. (0.5, -0.2) at radius 20 gives an offset of (10, 0, -4).
            Vector2 searchPos = Random.insideUnitCircle;
            Vector3 samplePos = new Vector3(searchPos.x, 0, searchPos.y) * radius;
            samplePos += _transform.position;
            NavMeshHit navHit;
            // Snaps the sample onto the navmesh within the same radius; if nothing is found the
            // method ends with the failure value.
            if (NavMesh.SamplePosition(samplePos, out navHit, radius, areaMask))
            {
                NavMeshPath path = new NavMeshPath();
                // CalculatePath also succeeds for a partial path, so the last corner can fall
                // short of the sampled point.
                if (NavMesh.CalculatePath(_transform.position, navHit.position, areaMask, path))
                {
                    Vector3 endPos = path.corners[path.corners.Length - 1];
                    // An end within 0.5 of a navmesh edge is pushed one unit off it along the edge
                    // normal, so the character does not stop right against the border.
                    if (NavMesh.FindClosestEdge(endPos, out navHit, areaMask) && navHit.distance < 0.5f)
                        return navHit.position + navHit.normal;
                    else
                        return endPos;
                }
                else
                    if (NavMesh.FindClosestEdge(navHit.position, out navHit, areaMask))
                        return navHit.position + navHit.normal;
            }
            // Vector3.zero means no point was found; callers that treat zero as having no point,
            // such as EscapeAIBehaviour, ask again on a later step.
            Debug.Log(_transform.name + ": Cant find Path!");
            return Vector3.zero;
        }
    }
}
