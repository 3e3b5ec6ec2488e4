/*
 * Base state node that reports Running on every tick. It offers empty on_enter and on_leave hooks
 * for subclass states to override.
 */
using UnityEngine;

namespace BT2
{
    public class Node_State : Node
    {
        private const string editor_name = "状态机/状态";

        public override string Description
        {
            get { return "依据状态来执行子节点"; }
        }

        public override void ResetState()
        {
            base.ResetState();
        }

        public virtual void on_enter()
        {
        }

        public virtual void on_leave()
        {
        }

        protected override EResult OnExec(float deltaTime)
        {
            return EResult.Running;
        }
    }
}
