using System.Collections.Generic;
using BT2;
using UnityEngine;
using Xunit;

/// <summary>
/// The fish state machine the game relies on: it never finishes and switches states through
/// on_leave/on_enter.
/// </summary>
public class NodeTreeTests
{
    /// <summary>A fish state that counts what the machine does to it and finishes at once.</summary>
    class CountingState : Node_StateFishBase
    {
        public int resets, enters, leaves, clears;
        public override void ResetState() { base.ResetState(); resets++; }
        public override void on_enter() { enters++; }
        public override void on_leave() { leaves++; }
        public override void Clear() { clears++; base.Clear(); }
        protected override EResult OnExec(float deltaTime) { return EResult.Success; }
    }

    [Fact]
    public void FishStateMachineRunsUntilClearedAndChangesStatesThroughLeaveAndEnter()
    {
        var idle = new CountingState { state = Node_StateMachineFish.EState.Idle };
        var look = new CountingState { state = Node_StateMachineFish.EState.Look };
        var escape = new CountingState { state = Node_StateMachineFish.EState.Escape };
        Node_Root ai = new Node_StateMachineFish { children = new List<Node> { idle, look, escape } };
        var machine = ai as Node_StateMachineFish;

        ai.ResetState();
        Assert.Same(idle, machine.current_state);
        Assert.Equal(1, idle.enters);
        // The state finishes (Success), but the machine never does.
        Assert.Equal(EResult.Running, ai.Exec(0.1f));
        Assert.Equal(EResult.Running, ai.Exec(0.1f));

        int resetsBefore = look.resets;
        look.stateMgr.ChangeState(Node_StateMachineFish.EState.Look);
        Assert.Same(look, machine.current_state);
        Assert.Equal(1, idle.leaves);
        Assert.Equal(1, look.enters);
        Assert.Equal(resetsBefore + 1, look.resets);
        Assert.Same(machine, escape.stateMgr);

        ai.Clear();
        Assert.Equal(1, look.leaves);
        Assert.Equal(0, escape.leaves);
        Assert.Equal(1, escape.clears);
        Assert.Null(machine.current_state);
    }

    [Fact]
    public void AResetOrClearLeavesNothingOfTheLastRun()
    {
        // One nibble of 2.5 s; run again after a reset, it counts its time from the start.
        var nibble = new Node_Try { minTimes = 1, maxTimes = 2 };
        nibble.ResetState();
        Assert.Equal(EResult.Success, nibble.Exec(2.5f));
        nibble.ResetState();
        Assert.Equal(EResult.Running, nibble.Exec(0.1f));

        // A slow motion cut short by a clear or a reset gives the normal time back.
        var slow = new Node_TimeScale { duration = 1, scale = 0.5f };
        slow.ResetState();
        Assert.Equal(EResult.Running, slow.Exec(0));
        slow.Clear();
        Assert.Equal(1f, Time.timeScale);
        slow.Exec(0);
        slow.ResetState();
        Assert.Equal(1f, Time.timeScale);
    }
}
