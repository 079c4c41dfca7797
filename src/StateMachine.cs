/*
 * Holds FSMState objects with distinct IDs and forwards update, fixed update and input calls to
 * the current state. The first state added becomes current without DoBeforeEntering being called.
 * ChangeState later swaps states by ID, calling DoBeforeLeaving on the old state and
 * DoBeforeEntering on the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using Privador.GameConsts.Enums;

public class StateMachine {
	private uint _currentStateID;
	private FSMState _prevState;
	private FSMState _currentState;
	private List<FSMState> _states;

	public StateMachine() {
		_states = new List<FSMState>();
	}

	public uint StateID {
		get {return _currentStateID;}
	}

	public uint PreviousState {
		get {
			if(_prevState == null) {
				// Returns 0 before the first ChangeState.
				return 0;
			}
			return _prevState.StateID;
		}
	}

	public FSMState CurrentState {
		get {return _currentState;}
	}

	public void AddState(FSMState s) {
		if(s == null) {
			Debug.LogError("Trying to add NULL state");
			return;
		}

		if(_states.Count == 0) {
			_states.Add(s);
			_currentStateID = s.StateID;
			_currentState = s;
			return;
		}

		// IDs must be unique; a duplicate is logged and not added.
		foreach(FSMState state in _states) {
			if(state.StateID == s.StateID) {
				Debug.LogError("State already exists in the list and you are trying to add again");
				return;
			}
		}
		_states.Add(s);
	}

	public FSMState GetState(uint stateID) {
		if(_states.Count == 0) {
			return null;
		}

		for(int i = 0; i < _states.Count; i++) {
			if(_states[i].StateID == stateID) {
				return _states[i];
			}
		}

		return null;
	}
	
	public void ChangeState(uint ID) {
		// Changing to the current ID still runs the leave and enter hooks, and the previous state
		// becomes that same state.
		_currentStateID = ID;
		foreach(FSMState state in _states) {
			if(state.StateID == _currentStateID) {
				_currentState.DoBeforeLeaving();

				_prevState = _currentState;
				_currentState = state;

				_currentState.DoBeforeEntering();
				break;
			}
		}
	}

	public void Update() {
		if(_currentState != null) {
			_currentState.UpdateState();
		}
	}

	public void FixedUpdate() {
		if(_currentState != null) {
			_currentState.FixedUpdateState();
		}
	}

	public void ProcessInput(PlayerInputData data) {
		if(_currentState != null) {
			_currentState.ProcessInput(data);
		}
	}
}
