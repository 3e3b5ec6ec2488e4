/*
 * Behaviour-tree action node that reports Fail on every tick. A parent sequence therefore stops
 * here, and a parent selector moves on.
 */
using UnityEngine;

namespace BT2
{
    public class Node_BreakLine : Node
    {
        [MenuOrder(5.6f)]
        private const string editor_name = "技能/断线";
        
        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            return EResult.Fail;
        }
    }
}
