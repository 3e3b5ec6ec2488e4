/*
 * Sets the float's animation state and, when trigger is set, fires triggerAnim on it. Returns
 * Success on the same tick.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayFloatAnim : Node
    {
        [MenuOrder(5.92f)]
        private const string editor_name = "技能/播放鱼漂动画";
        
        public FishingFloat.EAnimState state;
        public bool trigger;
        public FishingFloat.ETriggerAnim triggerAnim;

        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            // The state is written on every run, even when it already matches.
            player.rod.fishingFloat.state = state;
            if (trigger)
            {
                player.rod.fishingFloat.TriggerAnim (triggerAnim);
            }
            return EResult.Success;
        }
    }
}
