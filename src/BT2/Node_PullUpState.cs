/*
 * Action node that returns Success on every tick and changes no state.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PullUpState : Node
    {
        [MenuOrder(5.2f)]
        private const string editor_name = "技能/设置收杆状态";

        public bool isPullUp;

        protected override EResult OnExec (float deltaTime)
        {
            return EResult.Success;
        }
    }
}
