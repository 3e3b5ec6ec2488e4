/*
 * Condition node that gives Success only when a fish is on the rod and its data.size equals
 * fish_size, and Fail otherwise.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CheckFishSize : Node
    {
        [MenuOrder(5.6f)]
        private const string editor_name = "技能/检测鱼大小";
        
        public int fish_size;
        
        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            Fish fish = player.rod.fish;
            // An empty rod counts as a mismatch, so a parent selector moves to its next branch.
            if (fish == null) {
                return EResult.Fail;
            }
            if (fish.data.size == fish_size) {
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
