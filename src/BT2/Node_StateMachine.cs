using System;
using UnityEngine;

namespace BT2
{
    /// <summary>
    /// Root whose children are states; only the current state runs, and the machine itself never
    /// finishes. ResetState enters the first child.
    /// </summary>
    [Serializable]
    public class Node_StateMachine : Node_Root
    {
        public Node_State current_state { get; private set; }

        /// <summary>
        /// Switches at once, also when called from inside the running state: the old state's
        /// on_leave, then the new one is reset (its subtree starts afresh) and its on_enter runs.
        /// </summary>
        public void ChangeState(int index)
        {
            var next = children[index] as Node_State;
            LeaveState();
            current_state = next;
            if (next != null)
            {
                next.ResetState();
                next.on_enter();
            }
        }

        private void LeaveState()
        {
            if (current_state != null)
            {
                var old = current_state;
                current_state = null;
                old.on_leave();
            }
        }

        public override void ResetState()
        {
            LeaveState();
            base.ResetState();
            if (children.Count > 0)
            {
                ChangeState(0);
            }
        }

        /// <summary>
        /// Leaves the current state before the children release what they hold.
        /// </summary>
        public override void Clear()
        {
            LeaveState();
            base.Clear();
        }

        protected override EResult OnExec(float deltaTime)
        {
            if (current_state != null)
            {
                current_state.Exec(deltaTime);
            }
            return EResult.Running;
        }
    }
}
