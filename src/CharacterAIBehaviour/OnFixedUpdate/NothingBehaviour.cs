/*
 * Idle AI state that declares nothing beyond its constructor.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class NothingBehaviour : AIBehaviour
    {
        public NothingBehaviour(AICharacter character) : base(character) { }
    }
}
