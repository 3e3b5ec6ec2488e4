/*
 * Condition node that gives Success when the rod's hooked flag is set and Fail otherwise, checking
 * it again on every tick.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CheckIsHooked : Node
    {
        [MenuOrder(5.6f)]
        private const string editor_name = "技能/检测是否上钩";
        protected override EResult OnExec (float deltaTime)
        {
            if (Player.Instance.rod.hooked)
            {
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
