/*
 * On leaving an animator state, steps the AttackIndex float through 0 to animationsCount−1 and
 * wraps around, so with 3 animations successive exits give 0→1→2→0.
 */
using UnityEngine;

public class FightingBehaviour : StateMachineBehaviour
{

    private float attackIndexValue;
    [SerializeField] private int animationsCount;
    private string attackIndexParam = "AttackIndex";
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        attackIndexValue = animator.GetFloat(attackIndexParam);

        attackIndexValue = attackIndexValue < animationsCount - 1 ? attackIndexValue + 1 : 0;

        animator.SetFloat(attackIndexParam, attackIndexValue);
    }
}
