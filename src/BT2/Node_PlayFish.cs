/*
 * Sets the animation action of the fish on the rod and can fire a trigger. Returns Success with a
 * fish and Fail without one.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayFish : Node
    {
        [MenuOrder(5.8f)]
        private const string editor_name = "技能/鱼钩上的鱼动画";

        public FishMoveController.EAnim anim;
        public bool trigger;
        public Fish.EAnimTrigger triggerType;
        
        protected override EResult OnExec(float deltaTime)
        {
            var player = Player.Instance;
            
            var fish = player.rod.fish;
            if (fish != null)
            {
                // Stored as the enum's int value. The trigger fires only when trigger is set,
                // after the action is assigned.
                fish.anim_action = (int) this.anim;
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
