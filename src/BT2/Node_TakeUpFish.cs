/*
 * Action node that returns Success on every tick, whether or not a fish is on the rod, and leaves
 * everything unchanged.
 */
using UnityEngine;

namespace BT2
{
    public class Node_TakeUpFish : Node
    {
        [MenuOrder(5.7f)]
        private const string editor_name = "技能/收起鱼";

        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            if (player.rod.fish != null) {
            }
            return EResult.Success;
        }
    }
}
