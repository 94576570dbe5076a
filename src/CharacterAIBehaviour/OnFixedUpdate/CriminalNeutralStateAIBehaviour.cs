/*
 * Drives a criminal NPC while it is not in a car. It walks the sidewalk through a nested walking
 * behaviour, and every ten seconds it runs a search. A coin flip decides whether it first looks
 * for a nearby driverless car; if that flip fails or no car is found, it looks for a victim to
 * attack in the same tick. Once a car is chosen, the NPC runs to it and sits in when within 8
 * units. It drops the car if a human driver takes it first.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class CriminalNeutralStateAIBehaviour : AIBehaviour
    {
        /// <summary>
        /// Root transform of the car being approached; null while no car is chosen.
        /// </summary>
        Transform _carForSit;
        /// <summary>
        /// Assigned together with _carForSit and checked every tick for a human driver.
        /// </summary>
        CarSeatsSystem _carForSitSeatSystem;
        AIBehaviour _aiForWalking;
        /// <summary>
        /// Time.time after which the next search may run; the constructor sets it one interval
        /// ahead, so the first search happens ten seconds after creation.
        /// </summary>
        float _searchTime = 0;
        /// <summary>
        /// Radius of both the car search and the attack search.
        /// </summary>
        const float _radius = 30f;
        float _searchIntervalTime = 10f;

        public CriminalNeutralStateAIBehaviour(AICharacter character) : base(character)
        {
            _searchTime = Time.time + _searchIntervalTime;
            _aiForWalking = new WalkingOnSideWalkAIBehaviour(_characterAI);
        }

        public override void OnFixedUpdate()
        {
            // Nothing to do while already seated in a car.
            if (_characterController.SitInCarController != null) return;
            if (_carForSit)
            {
                // Someone took the driver seat; forget the car so walking and searching resume
                // next tick.
                if (_carForSitSeatSystem.HumanDriver)
                {
                    _carForSit = null;
                    return;
                }
                else if (Vector3.Distance(_carForSit.position, _transform.position) > 8)
                {
                    // More than 8 units away: run toward the car's position, re-read every tick in
                    // case the car moves.
                    _characterAI.FollowPoint = _carForSit.position;
                    _characterAI.CurrentSpeed = _characterAI.runSpeed;
                }
                else
                {
                    _characterController.SitInCar(_carForSit, false);
                }
            }
            else
            {
                // Keeps wandering between searches.
                _aiForWalking.OnFixedUpdate();
                if (Time.time > _searchTime)
                {
                    _searchTime = Time.time + _searchIntervalTime;
                    // 50% chance to try for a car before looking for a victim.
                    if (Random.value > 0.5f)
                    {
						_carForSit = SearchEmptyCar();
						if (_carForSit) {
							_carForSitSeatSystem = _carForSit.GetComponentInChildren<CarSeatsSystem>();
							return;
						} 
					}
					// Reached when the coin flip fails or no empty car is within range.
					SearchTargetForAttack ();
                }
            }
        }
        /// <summary>
        /// Picks the nearest StandartNPC-faction character within 30 units. Characters sitting in a
        /// car only count when this NPC has a ranged weapon with bullets. Example: candidates at 12
        /// and 25 units give the one at 12, and one at 31 is skipped.
        /// </summary>
        private void SearchTargetForAttack()
        {
            Transform target = null;
            bool armory = HasRangedWeapon();

            foreach (var item in Object.FindObjectsOfType<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>())
            {
                var range = Vector3.Distance(_transform.position, item.transform.position);
                if (range > _radius || item.characterFraction != CharacterFraction.StandartNPC)
                {
                    continue;
                }
                var controller = item.SitInCarController;
                if (controller != null)
                {
                    if (!armory)
                        continue;
                }
                if (target == null) target = item.transform;
                else if (range < Vector3.Distance(_transform.position, target.position)) target = item.transform;
            }

            if (target)
            {
                _characterAI.Attack(target);
                // The red map marker is added only once, so repeated attacks do not stack markers.
                if (_transform.GetComponent<IndicateObjOnMap>() == null)
                {
                    var indete = _transform.gameObject.AddComponent<IndicateObjOnMap>();
                    indete.Color = Color.red;
                    indete.Scale = Vector3.one * 0.3f;
                }
            }
        }
        /// <summary>
        /// Tries automatic, shotgun, pistol and rocketgun in that order and stops at the first one
        /// held with ammo; true if any qualifies.
        /// </summary>
        private bool HasRangedWeapon()
        {
            Inventory _inventar = _transform.GetComponent<Inventory>();
            Weapon.WeaponID weaponSign = Weapon.WeaponID.noWeapon;

            if (weaponSign == Weapon.WeaponID.noWeapon)
                weaponSign = CheckWeapon(Weapon.WeaponID.automatic, _inventar);
            if (weaponSign == Weapon.WeaponID.noWeapon)
                weaponSign = CheckWeapon(Weapon.WeaponID.shotgun, _inventar);
            if (weaponSign == Weapon.WeaponID.noWeapon)
                weaponSign = CheckWeapon(Weapon.WeaponID.pistol, _inventar);
            if (weaponSign == Weapon.WeaponID.noWeapon)
                weaponSign = CheckWeapon(Weapon.WeaponID.rocketgun, _inventar);

            if (weaponSign != Weapon.WeaponID.noWeapon) return true;
            else return false;
        }

        /// <summary>
        /// A weapon counts only if it is held and has more than zero bullets.
        /// </summary>
        Weapon.WeaponID CheckWeapon(Weapon.WeaponID weapon, Inventory _inventar)
        {
            if (_inventar.HasWeapon(weapon) && _inventar.BulletsCount(weapon) > 0)
            {
                return weapon;
            }
            return Weapon.WeaponID.noWeapon;
        }

        /// <summary>
        /// Returns the root of the first driverless car within range in FindObjectsOfType order,
        /// which is not necessarily the nearest.
        /// </summary>
        Transform SearchEmptyCar()
        {
            foreach (var item in Object.FindObjectsOfType<CarSeatsSystem>())
            {
                if (item.HumanDriver != null){
                    continue;
                }

                if (Vector3.Distance(_transform.position, item.transform.position) < _radius)
                    return item.transform.root;
            }
            return null;
        }
    }
}
