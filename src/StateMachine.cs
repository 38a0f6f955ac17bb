/*
 * A stack of at most ten states where only the top one runs: FixedUpdate forwards to ExecuteMain
 * and Update to ExecuteNotFixedMain. Push, replace and pop run exit on the leaving state and entry
 * on the arriving one, except in the bypass variants. Pushes past capacity are silently dropped.
 */
using UnityEngine;

public class StateMachine {
	private const int MaxStates = 10;

	private State[] states;
	private State currentState;
	/// <summary>
	/// The index of the top state; -1 means empty, and then both update methods do nothing.
	/// </summary>
	private int c;

	public StateMachine(){
		states = new State[MaxStates];
		c = -1;
	}

	public void AddState(State state){
		if (c < (MaxStates - 1)) {
			c++;
			states [c] = state;
			currentState = state;
			if (currentState != null) {
				currentState.ExecuteEntry ();
			}
		}
	}

	public void AddStateBypassEntry(State state){
		if (c < (MaxStates - 1)) {
			c++;
			states [c] = state;
			currentState = state;
		}
	}

	public void ReplaceLastState(State state){
		if (c >= 0) {
			currentState.ExecuteExit();
			states[c] = state;
			currentState = state;
			currentState.ExecuteEntry();
		} else {
			AddState(state);
		}
	}

	public void RemoveLastState(){
		if (c > 0) {
			c--;
			currentState.ExecuteExit ();
			currentState = states [c];
			currentState.ExecuteEntry ();
		} else if (c == 0) {
			// Popping the last state runs its exit, but currentState still refers to it.
			c--;
			if (currentState != null) {
				currentState.ExecuteExit ();
			}
		}
	}

	public void RemoveLastStateBypassEntry(){
		if (c > 0) {
			c--;
			currentState.ExecuteExit ();
			currentState = states [c];
		} else if (c == 0) {
			c--;
			currentState.ExecuteExit ();
		}
	}

	public void FixedUpdate (){
		if (c >= 0) {
			currentState.ExecuteMain ();
		}
	}

	public void Update(){
		if (c >= 0) {
			currentState.ExecuteNotFixedMain ();
		}
	}
}
