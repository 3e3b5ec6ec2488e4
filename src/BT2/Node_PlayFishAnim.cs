/*
 * Behaviour-tree action that writes the chosen animation enum, as an int, to the fish's
 * anim_action. When trigger is set it also plays triggerType. It succeeds at once and fails only
 * when userData is null.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayFishAnim : FindAiNode
    {
        // editor

        [MenuOrder(5.8f)]
        private const string editor_name = "AI/鱼动画";

        public FishMoveController.EAnim anim;

        public bool trigger;
        public Fish.EAnimTrigger triggerType;
        
        protected override EResult OnExec(float deltaTime)
        {
            var fish = userData;
            if (fish != null)
            {
                fish.anim_action = (int) anim;
                if (trigger)
                {
                    fish.Play(triggerType);
                }
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
