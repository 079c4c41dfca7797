/*
 * Animator state behaviour whose state-enter callback is empty, so entering the state runs
 * nothing.
 */
using UnityEngine;
using Privador;

public class BattingBlendTree : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
