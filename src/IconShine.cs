/*
 * When its animator state is left, this sets RandomIndex to 0 or 1, because Random.Range with ints
 * excludes its maximum.
 */
using UnityEngine;

public class IconShine : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("RandomIndex", UnityEngine.Random.Range(0, 2));
    }
}
