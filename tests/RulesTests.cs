/*
 * Unit tests run outside any scene. They cover the stacked StateMachine, through a Recorder state
 * that logs its entry, exit and main calls, and the jump-force formula of PhysicsScript. The class
 * does not derive from GameTest, so the physics test resets the engine itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Logs each call as its name plus "entry", "exit" or "main" into a shared list, so that a
    /// whole run can be compared as one sequence.
    /// </summary>
    class Recorder : State
    {
        readonly string name;
        readonly List<string> log;

        public Recorder(string name, List<string> log) { this.name = name; this.log = log; }

        public override void ExecuteEntry() { log.Add(name + " entry"); }
        public override void ExecuteExit() { log.Add(name + " exit"); }
        public override void ExecuteMain() { log.Add(name + " main"); }
    }

    [Fact]
    public void StateMachineStackRunsEntriesAndExitsInOrder()
    {
        List<string> log = new List<string>();
        StateMachine machine = new StateMachine();
        machine.AddState(new Recorder("a", log));
        machine.AddState(new Recorder("b", log));
        // Replacing the top exits b and enters c. Removing c exits it and enters a again.
        // FixedUpdate then runs only the top's main.
        machine.ReplaceLastState(new Recorder("c", log));
        machine.RemoveLastState();
        machine.FixedUpdate();
        Assert.Equal(new[] { "a entry", "b entry", "b exit", "c entry", "c exit", "a entry", "a main" }, log);
    }

    [Fact]
    public void StateMachineBypassFormsSkipTheEntry()
    {
        List<string> log = new List<string>();
        StateMachine machine = new StateMachine();
        machine.AddState(new Recorder("a", log));
        // The bypass push skips b's entry, and the bypass pop skips a's re-entry, but b's exit
        // still runs.
        machine.AddStateBypassEntry(new Recorder("b", log));
        machine.RemoveLastStateBypassEntry();
        machine.FixedUpdate();
        Assert.Equal(new[] { "a entry", "b exit", "a main" }, log);
    }

    [Fact]
    public void StateMachineDropsPushesPastTen()
    {
        List<string> log = new List<string>();
        StateMachine machine = new StateMachine();
        // The eleventh push, s10, gets no entry, and s9 stays on top. The stack therefore holds
        // ten states.
        for (int i = 0; i < 11; i++) machine.AddState(new Recorder("s" + i, log));
        Assert.DoesNotContain("s10 entry", log);
        machine.FixedUpdate();
        Assert.Equal("s9 main", log[log.Count - 1]);
    }

    [Fact]
    public void JumpForceReachesTheHeightAfterTheScaledTime()
    {
        Engine.Reset();
        PhysicsScript physics = new GameObject("physics").AddComponent<PhysicsScript>();
        // With a time scale of 0.4, the force for a height of 1.5 over 0.23 reaches that height
        // when applied for 0.23 / 0.4 = 0.575.
        physics.timeScale = 0.4f;
        float force = physics.GetJumpForce(1.5f, 0.23f);
        Assert.Equal(1.5f, physics.ApplyPhysics(0.23f / 0.4f, force), 3);
    }
}
