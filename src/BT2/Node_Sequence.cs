/*
 * Sequence composite that ticks one child per call, moving on after a Success and stopping at the
 * first Fail.
 */
using UnityEngine;

namespace BT2
{
    public class Node_Sequence : Node
    {
        private int _index = 0;
        [MenuOrder(1)]
        public const string editor_name = "组合/顺序";
        public override void ResetState()
        {
            _index = 0;
            base.ResetState();
        }

        public override string Name
        {
            get { return "顺序"; }
        }

        public override string Description
        {
            get { return "顺序执行子节点，只要有一个子节点返回Fail，则此节点返回Fail，如果全部执行完成，则返回Success。否则，返回Running"; }
        }

        protected override EResult OnExec(float deltaTime)
        {
            if (this._index < this.children.Count)
            {
                // Success advances _index and reports Running. Three succeeding children therefore
                // take three Running ticks, and the fourth tick returns Success.
                var result = this.children[this._index].Exec(deltaTime);
                switch (result)
                {
                    case EResult.Fail:
                        return EResult.Fail;
                    case EResult.Running:
                        return EResult.Running;
                    case EResult.Success:
                        this._index += 1;
                        return EResult.Running;
                }
            }

            // Also reached with no children, which counts as Success. _index returns to 0 only in
            // ResetState.
            return EResult.Success;
        }
    }
}
