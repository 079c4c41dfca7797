/*
 * Abstract base for states run by StateMachine, which matches states by StateID and calls their
 * enter, leave, update and input hooks.
 */
using UnityEngine;
using Privador.GameConsts.Enums;

public abstract class FSMState {
	protected uint stateID;

	public abstract void UpdateState();

	protected FSMState() {

	}

	public uint StateID {
		get{return stateID;}
	}

	public virtual void DoBeforeEntering() {

	}

	public void FixedUpdateState() {

	}

	public virtual void DoBeforeLeaving() {

	}

	public virtual void ProcessInput(PlayerInputData data) {

	}

	public virtual void AnimCompleteEvents() {
		
	}
}
