/*
 * Makes the character run to its FollowTarget vehicle. After it has stayed within 4 units for 3 s
 * of physics time, it pulls the driver out if the car is slower than 5 and the character can
 * stand, then attacks the driver. The constructor falls back to Neutral when there is no target,
 * no seats system or no driver.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    /// <summary>
    /// behaviorur for Getting out the car to kill (дергаем из машины).
    /// </summary>
    public class GetOutFromCarAIBehaviour : AIBehaviour
    {

        /// <summary>
        /// Physics time spent within 4 units; it resets on leaving that range and after each pull
        /// attempt.
        /// </summary>
        private float _getoutTimer = 0;
        /// <summary>
        /// Seconds that must pass within range before a pull attempt.
        /// </summary>
        private float _getoutDelay = 3;

        public GetOutFromCarAIBehaviour(AICharacter character)
            : base(character)
        {
            // Checked once on creation; a driver who leaves later is caught by the HumanDriver
            // check in OnFixedUpdate.
            if (_characterAI.FollowTarget == null || _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>() == null || _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver == null)
            {
                _characterAI.FollowPoint = Vector3.zero;
                _characterAI.ChangeState(AICharacterState.Neutral);
            }
        }

        /// <summary>
        /// Update action triggered on fixed update.
        /// </summary>
        public override void OnFixedUpdate()
        {
            // A target that disappears sends the character back to its previous state.
            if (_characterAI.FollowTarget == null)
            {
                _characterAI.ChangeState(_characterAI.PreviousState);
                return;
            }
            // The vehicle's position is refreshed every step, so the chase follows a moving car.
            _characterAI.FollowPoint = _characterAI.FollowTarget.position;
            _characterAI.CurrentSpeed = _characterAI.runSpeed;
            // Beyond 4 units the timer resets, so the 3 s must be spent within range without a
            // break.
            if (Vector3.Distance(_transform.position, _characterAI.FollowTarget.position) > 4.0f)
            {
                _getoutTimer = 0;
                return;
            }
            // если убираем из машины...
            if (_getoutTimer >= _getoutDelay)
            {
                // Reads the Rigidbody on the FollowTarget object itself, not on its children, and
                // pulls only when it moves slower than 5.
                if (_characterController.GetIsStandable())
                    if (_characterAI.FollowTarget.GetComponent<Rigidbody>().velocity.magnitude < 5.0f &&  _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>() &&  _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver)
                    {
                        // SitInCar(null, false) on the driver's controller takes the driver out,
                        // and the same driver transform then becomes the attack target.
                        _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver.GetComponent<GTAThirdPersonCharacter>().SitInCar(null, false);
                        _characterAI.Attack(_characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver);
                    }
                // The timer resets after every attempt, pulled or not, so the next try comes 3 s
                // later.
                _getoutTimer = 0;
            }
            else
                _getoutTimer += Time.fixedDeltaTime;
        }
  }
}
