/*
 * Selector composite that ticks one child per call, moving on after a Fail and stopping at the
 * first Success.
 */
using UnityEngine;

namespace BT2
{
    public class Node_Selector : Node
    {
        private int _index = 0;
        [MenuOrder(1.01f)]
        public const string editor_name = "组合/选择";
        public override void ResetState()
        {
            _index = 0;
            base.ResetState();
        }

        public override string Name
        {
            get { return "选择"; }
        }

        public override string Description
        {
            get { return "顺序执行子节点，只要有一个子节点返回Success，则此节点返回Success，如果全部执行完成也没有任何节点返回Success，则返回Fail。否则，返回Running"; }
        }
        
        protected override EResult OnExec(float deltaTime)
        {
            // Fail advances _index and reports Running, so the next child runs on the next tick.
            // With children that fail, fail and succeed, the ticks give Running, Running and
            // Success. If all three fail, the fourth tick returns Fail.
            if (this._index < this.children.Count)
            {
                var result = this.children[this._index].Exec(deltaTime);
                switch (result)
                {
                    case EResult.Fail:
                        this._index += 1;
                        return EResult.Running;
                    case EResult.Running:
                        return EResult.Running;
                    case EResult.Success:
                        return EResult.Success;
                }
            }

            // No children means Fail on the first tick. _index returns to 0 only in ResetState.
            return EResult.Fail;
        }
    }
}
