/*
 * Decorator that ticks its first child on each call and passes on only Success. Fail and Running
 * both become Running, so it retries until the child succeeds.
 */
using UnityEngine;

namespace BT2
{
    public class Node_WaitUntil : Node
    {
        [MenuOrder(3.3f)] private const string editor_name = "装饰/等待到";

        public override string Name
        {
            get { return "等待到"; }
        }
        public override string Description
        {
            get
            {
                return "子节点返回Success，此节点返回Success。否则，此节点返回Running";
            }
        }

        protected override EResult OnExec(float deltaTime)
        {
            // With no children, it returns Running forever. Validate flags any count other than
            // one, and OnExec ignores extra children.
            if (this.children.Count > 0)
            {
                var result = this.children[0].Exec(deltaTime);
                {
                    if (result == EResult.Success)
                    {
                        return EResult.Success;
                    }
                }
            }

            return EResult.Running;
        }

        public override string Validate()
        {
            if (this.children.Count != 1)
            {
                return "必须有一个子节点";
            }

            // Null means the node passed validation.
            return null;
        }
    }
}
