/*
 * Condition node that gives Success when the rod's isLineBreak flag is set and Fail otherwise. It
 * can gate a line-break branch in a selector or sequence.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CheckRodLineIsBreak : Node
    {
        [MenuOrder(5.81f)]
        private const string editor_name = "技能/鱼竿是否断线";

        public override string Description
        {
            get
            {
                return "断线则返回Success";
            }
        }                

        protected override EResult OnExec (float deltaTime)
        {
            var player = Player.Instance;
            if (player.rod.isLineBreak)
            {
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
