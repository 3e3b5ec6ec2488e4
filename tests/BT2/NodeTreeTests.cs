using System.Collections.Generic;
using BT2;
using Xunit;

/// <summary>
/// The behaviour-tree rules the game relies on: every run works on its own DeepClone, ResetState and
/// Clear reach the whole tree, the fish state machine never finishes and switches states through
/// on_leave/on_enter, and GetPreNode finds what ran before a node.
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

    /// <summary>Asks for the line-break request that ran before it, as Node_HoldSimulate does.</summary>
    class BreakReader : Node
    {
        public Node_ReqLineBreak Earlier(bool flag) { return GetPreNode<Node_ReqLineBreak>(flag); }
        protected override EResult OnExec(float deltaTime) { return EResult.Success; }
    }

    static Node_Root Root(params Node[] children)
    {
        return new Node_Root { id = 3, showName = "收杆", children = new List<Node>(children) };
    }

    static Node_Sequence Sequence(params Node[] children)
    {
        return new Node_Sequence { children = new List<Node>(children) };
    }

    [Fact]
    public void DeepCloneGivesAnIndependentTreeLinkedToItsOwnRoot()
    {
        var hold = new Node_HoldSimulate
        {
            shakes = new[] { new Node_HoldSimulate.ShakeData { timeSpan = 0.5f } },
            small_struggle = new[] { 1f, 2f },
        };
        // The selector ends with the wait, so the hold node (which needs a player) never runs.
        var source = Root(new Node_Selector { children = new List<Node> { new Node_Wait { time = 1 }, hold } });
        source.userObject = "player";
        source.ResetState();
        while (source.Exec(0.6f) == EResult.Running) { }
        // The source has run to its end; the copy starts fresh and is its own tree.
        var copy = (Node_Root)source.DeepClone();
        Assert.Equal(EResult.Running, copy.Exec(0.6f));
        Assert.NotSame(source, copy);
        Assert.Equal(3, copy.id);
        Assert.Equal("收杆", copy.showName);
        Assert.Null(copy.userObject);

        var wait = (Node_Wait)copy.children[0].children[0];
        var holdCopy = (Node_HoldSimulate)copy.children[0].children[1];
        Assert.NotSame(source.children[0], copy.children[0]);
        Assert.Equal(1, wait.time);
        Assert.Same(copy, wait.rootNode);
        Assert.Same(copy, holdCopy.rootNode);
        Assert.Same(source, hold.rootNode);

        holdCopy.shakes[0].timeSpan = 2;
        holdCopy.small_struggle[1] = 9;
        wait.time = 5;
        Assert.Equal(0.5f, hold.shakes[0].timeSpan);
        Assert.Equal(2f, hold.small_struggle[1]);
        Assert.Equal(1, ((Node_Wait)source.children[0].children[0]).time);
    }

    [Fact]
    public void ResetStateAndClearReachEveryNode()
    {
        var deep = new CountingState();
        var root = Root(Sequence(Sequence(new Node_Wait { time = 1 }), deep));
        root.ResetState();
        Assert.Equal(1, deep.resets);
        while (root.Exec(0.6f) == EResult.Running) { }
        // A finished tree runs again only after ResetState, and then waits the full time anew.
        Assert.Equal(EResult.Success, root.Exec(0.6f));
        root.ResetState();
        Assert.Equal(2, deep.resets);
        Assert.Equal(EResult.Running, root.Exec(0.6f));

        root.Clear();
        Assert.Equal(1, deep.clears);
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
    public void GetPreNodeFindsTheNearestEarlierNodeAndOnlyAncestorsWithoutFlag()
    {
        var first = new Node_ReqLineBreak();
        var nearest = new Node_ReqLineBreak();
        var reader = new BreakReader();
        var root = Root(first, Sequence(Sequence(nearest), new Node_Wait(), reader));
        root.ResetState();
        Assert.Same(nearest, reader.Earlier(true));
        Assert.Null(reader.Earlier(false));

        var copy = root.DeepClone();
        var readerCopy = (BreakReader)copy.children[1].children[2];
        Assert.Same(copy.children[1].children[0].children[0], readerCopy.Earlier(true));
    }
}
