/*
 * Behaviour-tree condition node that succeeds only when the fish in userData has data.size equal
 * to fish_size; it fails when the sizes differ or when there is no fish.
 */
using UnityEngine;

namespace BT2
{
    public class Node_AICheckFishSize : FindAiNode
    {
        // editor

        [MenuOrder(5.6f)]
        private const string editor_name = "AI/检测鱼大小";

        public int fish_size;

        protected override EResult OnExec(float deltaTime)
        {
            var fish = userData;
            if (fish == null)
            {
                return EResult.Fail;
            }
            if (fish.data.size == fish_size)
            {
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
