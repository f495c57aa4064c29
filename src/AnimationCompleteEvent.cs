/*
 * An animator state behaviour that invokes a serialized UnityEvent each time the state it is
 * attached to exits, after the base exit handling has run.
 */
using UnityEngine.Events;
using UnityEngine;

public class AnimationCompleteEvent : StateMachineBehaviour
{
    public UnityEvent eventOnAnimationComplete;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        if (eventOnAnimationComplete != null)
            eventOnAnimationComplete.Invoke();

    }
}
