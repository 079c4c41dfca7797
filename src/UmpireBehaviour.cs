/*
 * Animator state callbacks that reset umpire signal parameters as states and sub-state machines
 * are entered or left. Per-state inspector flags choose the reset: idle states clear Skip on
 * entry, and free-hit states clear FreeHit on exit. Leaving the Extras or Score sub-state machine
 * sets that integer parameter back to zero.
 */
using UnityEngine;

public class UmpireBehaviour : StateMachineBehaviour
{
    public bool isFreeHitClip, isIdleClip;
    private int Skip_AnimID = Animator.StringToHash("Skip");
    private int FreeHit_AnimID = Animator.StringToHash("FreeHit");
    private int Extra_AnimID = Animator.StringToHash("Extra");
    private int Score_AnimID = Animator.StringToHash("Score");

    /// <summary>
    /// These are full path hashes, compared with stateMachinePathHash on exit, so the layer and
    /// sub-machine names must match the controller exactly; any other sub-machine leaves both
    /// parameters unchanged.
    /// </summary>
    int BaseLayer_Extras_AnimID = Animator.StringToHash("Base Layer.Extras");
    int BaseLayer_Score_AnimID = Animator.StringToHash("Base Layer.Score");
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isIdleClip)
        {
            animator.SetBool(Skip_AnimID, false);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isFreeHitClip)
        {
            animator.SetBool(FreeHit_AnimID, false);
        }
    }
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
    }

    override public void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        if (BaseLayer_Extras_AnimID == stateMachinePathHash)
        {
            animator.SetInteger(Extra_AnimID, 0);
        }
        else if (BaseLayer_Score_AnimID == stateMachinePathHash)
        {
            animator.SetInteger(Score_AnimID, 0);
        }
    }
}
