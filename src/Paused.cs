/*
 * An empty state; while it is on top, every machine update does nothing.
 */
using UnityEngine;

public class Paused : State {
    public Paused() {
	}
	
	public override void ExecuteEntry(){

	}

	public override void ExecuteMain (){
       
    }

	public override void ExecuteExit(){

	}
}
