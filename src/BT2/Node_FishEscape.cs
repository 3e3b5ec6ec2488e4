/*
 * Action node that returns Success on every tick, whether or not a fish is on the rod, and leaves
 * the fish and rod as they are.
 */
using UnityEngine;

namespace BT2
{
    public class Node_FishEscape : Node
    {
        [MenuOrder(5.83f)]
        private const string editor_name = "技能/鱼逃跑";
        
        protected override EResult OnExec (float deltaTime)
        {
            var player = Player.Instance;
            
            if (player.rod.fish != null)
            {
            }
            return EResult.Success;
        }
    }
}
