/*
 * Runs a character in Attack state each physics step. Every 0.1 s of accumulated step time, a
 * ranged-weapon holder standing within 0.9 of its target kicks or sidesteps. If the target is lost
 * or dead, attacking stops and, one second later, the previous state returns with the weapon put
 * away. Otherwise the best weapon is chosen at most every 3 s. A ranged weapon fires at targets in
 * front of the character and within 30 units, with aim scattered at random and moved at most once
 * a second. A melee weapon closes in and swings within 1.2; in both cases _attackTimeAvalible
 * alternates bursts of attack with pauses.
 */
using UnityEngine;
using System;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    /// <summary>
    /// behaviour for Attack army.
    /// </summary>
    public class AttackStateAIBehaviour : AIBehaviour
    {

        /// <summary>
        /// Serves three purposes: the interval between close-range manoeuvre checks, the minimum
        /// stamina CanAttack needs, and the upper bound of the aim scatter factor.
        /// </summary>
        private const float _aimAccurancy = 0.1f;
        private Inventory _inventar;
        /// <summary>
        /// Seconds between losing the target and leaving the Attack state.
        /// </summary>
        private const float _attackTimeLimit = 1.0f;
        private float _distanceToTarget;
        /// <summary>
        /// Time.time after which TakeBestRangedWeapon may run again.
        /// </summary>
        private float _recalcParamsTimeStamp = 0;
        /// <summary>
        /// Attack budget: it drops by fixedDeltaTime while attacking and clamps to -1 when
        /// exhausted, then climbs back while paused and snaps to 1 on reaching 0. With a 0.02 step
        /// that is about 50 steps of attack followed by about 50 steps of pause.
        /// </summary>
        private float _attackTimeAvalible = 1.0f;
        private float meleeAttackDistance = 1.2f;
        private float rangeAttackDistance = 30.0f;
        /// <summary>
        /// The target's spine bone when it has an Animator, otherwise the target itself; used as
        /// the aim point.
        /// </summary>
        private Transform _targetForAttack;
        private CharLife _targetForAttackCharLife;
        /// <summary>
        /// -1 means no exit countdown is running; otherwise this holds the Time.time at which the
        /// state is left.
        /// </summary>
        private float _exitAttakeStateTimeStamp = -1;
        /// <summary>
        /// Accumulates fixed step time so the manoeuvre check runs once per _aimAccurancy.
        /// </summary>
        private float _lastFixedDeltaTime;
        /// <summary>
        /// Time.time before which SetAimingTargetPos ignores new aim points.
        /// </summary>
        private float _nextTimeAiming;

        public AttackStateAIBehaviour(AICharacter character)
            : base(character)
        {
            // May be null; CheckWeapon and TakeBestMeeleeWeapon test it before use.
            _inventar = this._characterAI.transform.GetComponent<Inventory>();
        }

    /// <summary>
    /// Returns false, leaving speed to the caller, when the state is not Attack or when there is no
    /// target, no usable ragdoll helper, or a melee, molotov or empty-hand weapon; otherwise it
    /// sets the speed and returns true.
    /// </summary>
    private bool SpeedUpdate()
    {
            bool resultOk = false;

            // если бежит на перехват
            if (_characterAI.CurrentState != AICharacterState.Attack)
                return resultOk;

            // Reads the character's own ragdoll helper; a ragdolled character gets no speed change
            // here.
            RagdollHelper _currentRagdollHelper = _characterAI.CurrentRagdollHelper;

            //если не на таран...
            if ((_characterController) && (_characterAI.AttackTarget) && (_currentRagdollHelper) && (!_currentRagdollHelper.ragdolled) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.noWeapon) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallMetalic) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallRed) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallWood) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.knife) &&
             (_characterController.currentWeapon.weaponID != Weapon.WeaponID.molotov))
            {
                // The 0.9–1.0 gap in the checks below falls into the last branch and gives full
                // speed.
                float distance = Vector3.Distance(_characterAI.AttackTarget.position, _characterAI.transform.position);

            // Up close the character slows to 0.3 while the target is roughly ahead (dot at least
            // 0.3) and runs at 1.0 to reposition otherwise.
            if (distance <= 0.9f){
               var targetDir = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
               var targetDot = Vector3.Dot(targetDir, _characterAI.transform.forward);
               _characterAI.CurrentSpeed = targetDot < 0.3f ? 1.0f : 0.3f;
               resultOk = true;

            } else { if (distance > 1.0f && distance <= 10.0f)
                   { var targetDir = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
                     // Between 1 and 10 units the cone is narrower: at dot 0.7 speed is 0.3, at
                     // dot 0.2 it is 1.0.
                     var targetDot = Vector3.Dot(targetDir, _characterAI.transform.forward);
                     _characterAI.CurrentSpeed = targetDot < 0.5f ? 1.0f : 0.3f;
                     resultOk = true;
                } else
                    {  // обычный бег...
                      // Beyond 10 units it runs at full speed toward the target.
                      _characterAI.CurrentSpeed = 1.0f;
                     resultOk = true;
                } 
           }
        }
        return resultOk;
    }

    // можем атаковать в данный момент, или нет...
    private bool CanAttack
        {
            get
            {
                // Needs budget left, stamina above 0.1 and a target that is not ragdolled.
                return ((_attackTimeAvalible > 0) && (_characterController.staminaParam > _aimAccurancy) && !TargetPlayerIsRagDolled());
            }
        }

        /// <summary>
        /// Take best available ranged weapon or meelee.
        /// </summary>
        private void TakeBestRangedWeapon()
        {
            // A ranged weapon with ammo is kept, so while it lasts no better weapon is picked up.
            if (_characterController.currentWeapon is RangedWeapon &&
               _characterController.currentWeapon.WeaponAmmo > 0)
                return;
            // The checks run in priority order and the first weapon held with bullets wins:
            // fireBall1 to fireBall5, then automatic, shotgun, pistol, rocketgun.
            Weapon.WeaponID bestWeaponID = Weapon.WeaponID.noWeapon;
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.fireBall1);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.fireBall2);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.fireBall3);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.fireBall4);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.fireBall5); 
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.automatic);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.shotgun);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.pistol);
            if (bestWeaponID == Weapon.WeaponID.noWeapon)
                bestWeaponID = CheckWeapon(Weapon.WeaponID.rocketgun);
            if (bestWeaponID != Weapon.WeaponID.noWeapon)
            {
                // Switches only when a current weapon exists and differs from the choice.
                if (_characterController.currentWeapon && _characterController.currentWeapon.weaponID != bestWeaponID)
                    _characterController.TakeWeapon(bestWeaponID);
            }
            else    // если нет лучше не стреляного ружья, то берем ближний бой (базу).
                TakeBestMeeleeWeapon();
        }

        /// <summary>
        /// Returns the weapon only if the inventory holds it with bullets left; noWeapon is the
        /// "not usable" answer.
        /// </summary>
        private Weapon.WeaponID CheckWeapon(Weapon.WeaponID weapon)
        {
            if (_inventar && _inventar.HasWeapon(weapon) && _inventar.BulletsCount(weapon) > 0)
                return weapon;
            return Weapon.WeaponID.noWeapon;
        }

        /// <summary>
        /// Take best weapon in melee weapon class.
        /// </summary>
        private void TakeBestMeeleeWeapon()
        {
            // Later checks overwrite earlier ones, so the last one held wins: metallic bat, then
            // wood, then red, then knife; with none of them the empty hand is taken.
            Weapon.WeaponID bestWeaponID = Weapon.WeaponID.noWeapon;
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.knife))
                bestWeaponID = Weapon.WeaponID.knife;
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallRed))
                bestWeaponID = Weapon.WeaponID.baseBallRed;
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallWood))
                bestWeaponID = Weapon.WeaponID.baseBallWood;
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallMetalic))
                bestWeaponID = Weapon.WeaponID.baseBallMetalic;
            // As in the ranged case, nothing is taken when the current weapon reference is
            // missing.
            if (_characterController.currentWeapon && _characterController.currentWeapon.weaponID != bestWeaponID)
                _characterController.TakeWeapon(bestWeaponID);
        }

        /// <summary>
        /// Update action triggered on fixed update.
        /// </summary>
        public override void OnFixedUpdate()
        {

            // Adds up physics time; the block below runs once this reaches 0.1.
            _lastFixedDeltaTime += Time.fixedDeltaTime;

            // "тарания"
            if (_lastFixedDeltaTime >= _aimAccurancy)
            {
                // Reset here, so the manoeuvre check runs about every 0.1 s however many steps
                // that takes.
                _lastFixedDeltaTime = 0;
                // если бежит на перехват
                if (_characterAI.CurrentState == AICharacterState.Attack)
                {
                    // On such a tick a null target returns before the lost-target handling below;
                    // that handling runs on the other steps.
                    if (_characterAI.AttackTarget == null)
                        return;

                    // Manoeuvres need a non-ragdolled self and a ranged weapon; melee weapons and
                    // the molotov are excluded.
                    RagdollHelper _currentRagdollHelper = _characterAI.CurrentRagdollHelper;

                    //если не на таран...
                    if ((_characterController) && (_characterAI.AttackTarget) && (_currentRagdollHelper) && (!_currentRagdollHelper.ragdolled) &&
                     (_characterController.currentWeapon) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.noWeapon) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallMetalic) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallRed) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallWood) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.knife) &&
                     (_characterController.currentWeapon.weaponID != Weapon.WeaponID.molotov) &&
                      (Vector3.Distance(_characterAI.AttackTarget.position, _characterAI.transform.position) < 0.9f))
                    {

                        // Direction to the target in world space; its dot with forward is the
                        // cosine of the angle off forward.
                        var targetDir = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
                        var targetDot = Vector3.Dot(targetDir, _characterAI.transform.forward);

                        // A dot above 0.8 puts the target within about 37 degrees ahead, which
                        // triggers a kick; an exact 1.0 is excluded.
                        if ((targetDot > 0.8f) && (targetDot < 1.0f))
                        {
                            // таран ногой...
                            int kickPriority = UnityEngine.Random.Range(1, 100);
                            // Random.Range over ints excludes its maximum, giving 1–99: 51–99 (49
                            // values) kick with the left leg and 1–50 (50 values) with the right.
                            if (kickPriority > 50)
                                _characterController.KickingLeftLeg();
                            else
                                _characterController.KickingRightLeg();

                        }
                        else { //  если цель сбоку...
                            // A target off to the side gives a 50% step back, a 25% step left and
                            // a 25% step right.
                            float _maneveriesPriority = UnityEngine.Random.value;
                            if (_maneveriesPriority < 0.5f)
                                _characterController.Backward();
                            else if (_maneveriesPriority < 0.75f)
                                _characterController.StepLeft();
                            else
                                _characterController.StepRight();
                        }
                    }
                }
            }
            // если на мушке пусто!
            if (_characterAI.AttackTarget == null || !_characterAI.AttackTarget.gameObject.activeInHierarchy ||
                (_targetForAttackCharLife && _targetForAttackCharLife.CurrentHealth <= 0))
            {
                // The target counts as lost when it is null, inactive, or its cached CharLife is
                // at zero health. The first step stops attacking and starts the countdown, and a
                // later step past it restores the previous state and holsters; every lost-target
                // step returns early.
                if (_exitAttakeStateTimeStamp < 0)
                {
                    _exitAttakeStateTimeStamp = Time.time + _attackTimeLimit;
                    _targetForAttack = null;
                    _characterController.StopAttake();
                }
                else if (Time.time > _exitAttakeStateTimeStamp)
                {
                    _characterAI.ChangeState(_characterAI.PreviousState);
                    _characterController.TakeWeapon(Weapon.WeaponID.noWeapon);
                }
                return;
            }
            // A valid target cancels any running exit countdown.
            _exitAttakeStateTimeStamp = -1;

            _distanceToTarget = (_transform.position - _characterAI.AttackTarget.position).magnitude;
            // The aim transform and CharLife are cached and rebuilt only when the aim transform is
            // gone or inactive, so changing AttackTarget alone does not refresh them.
            if (_targetForAttack == null || !_targetForAttack.gameObject.activeInHierarchy)
            {
                _targetForAttack = RecalcTargetForAttack(_characterAI.AttackTarget);
                _targetForAttackCharLife = _characterAI.AttackTarget.GetComponent<CharLife>();
            }

            // смена оружия (не чаще 1 раза в 3 секнд)
            if (Time.time > _recalcParamsTimeStamp)
            {
                // Picking a weapon at most every 3 s stops it from being swapped on every step.
                TakeBestRangedWeapon();
                _recalcParamsTimeStamp = Time.time + 3;
            }

            // принимаем определенную дистанцию и понижаем скорость метров за 5 до цели...
            if (_characterController.currentWeapon is RangedWeapon)
            {
                if (_distanceToTarget < rangeAttackDistance)
                {
                    // The z of the normalized local position is the cosine of the angle off
                    // forward, so above 0.3 admits targets within about 72 degrees.
                    var targetDot = _transform.InverseTransformPoint(_characterAI.AttackTarget.position).normalized.z;
                    if (targetDot > 0.3f)
                    {
                        if (CanAttack)
                        {
                            _characterController.Attake();
                            // Firing draws down the budget described on _attackTimeAvalible.
                            _attackTimeAvalible -= Time.fixedDeltaTime;
                            if (_attackTimeAvalible < 0)
                                _attackTimeAvalible = -1;
                        }
                        else
                        {
                            // When attack is not allowed the budget refills and firing stops for
                            // this step.
                            _attackTimeAvalible += Time.fixedDeltaTime;
                            if (_attackTimeAvalible >= 0)
                                _attackTimeAvalible = 1;
                            _characterController.StopAttake();
                        }
                          //прицеливание
                          float _distance = Vector3.Distance(this._transform.position, _targetForAttack.position);
                          // Aim scatter on world X and Z is a random factor between -0.1 and 0.1
                          // times the distance, so at 20 units each axis can drift up to 2; height
                          // is not scattered.
                          SetAimingTargetPos(_targetForAttack.position + Vector3.right * UnityEngine.Random.Range(-0.1f, _aimAccurancy) * _distance +
                          Vector3.forward * UnityEngine.Random.Range(-0.1f, _aimAccurancy) * _distance);
                        
                    }
                    else
                    {
                        // A target outside the front cone is not fired at, and the aim rests 3
                        // units ahead.
                        SetAimingTargetPos(_transform.position + _transform.forward * 3.0f);
                        _characterController.StopAttake();
                    }
                    // The character keeps moving toward the target while shooting.
                    _characterAI.FollowPoint = _characterAI.AttackTarget.position;
                         // When SpeedUpdate declines, speed comes from distance instead.
                         if (!SpeedUpdate())
                         {
                           _characterAI.CurrentSpeed = 0.2f;
                           // The modifier is 0.3 at range 30, so 15 and 75 become 4.5 and 22.5:
                           // slow at 0.2 up to 22.5, then 1.0 beyond it.
                           float modifier = rangeAttackDistance / 100;
                            if (_distanceToTarget < modifier * 15)
                              _characterAI.CurrentSpeed = 0.2f;
                             if (_distanceToTarget > modifier * 75)
                              _characterAI.CurrentSpeed = 1.0f;
                         }
                      }
                      else
                        {
                          // Beyond the 30-unit range the character holds fire and runs to close
                          // the distance.
                          SetAimingTargetPos(_transform.position + _transform.forward * 3.0f);
                          _characterController.StopAttake();
                          _characterAI.FollowPoint = _characterAI.AttackTarget.position;
                          _characterAI.CurrentSpeed = _characterAI.runSpeed;
                        }
            }
            else
            {// блин, все просто в разы . как только дистанция позволяет - атакуем! (можно убить после атаки)..
                // A melee weapon, or an empty hand, simply chases the target's position.
                _characterAI.FollowPoint = _characterAI.AttackTarget.position;
                // Inside 1.2 units it swings under the budget; outside it runs at runSpeed, stops
                // swinging and clears SwitchToFight.
                if (_distanceToTarget < meleeAttackDistance)
                {
                    // Against the Player, a character not registered as an active enemy with
                    // FightningController stands still in fight stance without swinging, and
                    // leaves the budget untouched.
                    if (_characterAI.AttackTarget.tag == "Player" && !FightningController.Instance.IsActiveEnemy(_characterController))
                    {
                        _characterAI.CurrentSpeed = 0;
                        _characterController.Attake(0);
                        _characterController.GetComponent<Animator>().SetBool("SwitchToFight", true);
                        return;
                    }

                    // Creeps at 0.2 while swinging so it stays in contact.
                    _characterAI.CurrentSpeed = 0.2f;
                    if (CanAttack)
                    {
                        _characterController.Attake(1);
                        _attackTimeAvalible -= Time.fixedDeltaTime;
                        if (_attackTimeAvalible < 0)
                            _attackTimeAvalible = -1;
                    }
                    else
                    {
                        // Same refill rule as the ranged branch, with Attake(0) stopping the
                        // swing.
                        _attackTimeAvalible += Time.fixedDeltaTime;
                        if (_attackTimeAvalible >= 0)
                            _attackTimeAvalible = 1;
                        _characterController.Attake(0);
                    }
                }
                else { _characterAI.CurrentSpeed = _characterAI.runSpeed; _characterController.Attake(0); _characterController.GetComponent<Animator>().SetBool("SwitchToFight", false); }
            }
        }

        /// <summary>
        /// Accepts a new aim point at most once per second; calls in between are dropped, not
        /// queued.
        /// </summary>
        private void SetAimingTargetPos(Vector3 position){

             if (Time.time < _nextTimeAiming)
             {
                return;
             }

            _nextTimeAiming = Time.time + 1.0f;
            _characterController.AimTargetPos = position;
        }


        /// <summary>
        /// False when there is no target or it has no RagdollHelper, so CanAttack only blocks on a
        /// confirmed ragdolled target.
        /// </summary>
        private bool TargetPlayerIsRagDolled()
        {
            var _currentTransform = _characterAI.AttackTarget;
            if (_currentTransform != null)
            {
                if (!_currentTransform.GetComponent<RagdollHelper>())
                    return false;
                    return _currentTransform.GetComponent<RagdollHelper>().ragdolled;
            }
            return false;

        }

        /// <summary>
        /// Recalculates target for attack.
        /// </summary>
        private Transform RecalcTargetForAttack(Transform target)
        {
            // Aiming at the spine rather than the root keeps shots at body height; the root is
            // used only when there is no Animator.
            Animator animator = target.GetComponent<Animator>();
            if (animator)
                return animator.GetBoneTransform(HumanBodyBones.Spine);
            return target;
        }
    }
}
