/*
 * The base for game states; the machine calls these hooks, which all do nothing by default.
 */
using UnityEngine;

public abstract class State : object {
	public State(){}

	public virtual void ExecuteEntry(){}

	public virtual void ExecuteMain (){}

	public virtual void ExecuteNotFixedMain(){}

	public virtual void ExecuteExit(){}
}
