/*
 * Switches the state machine of the fish on the rod to the configured new_state.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ChangeFishState : Node
    {
        [MenuOrder(5.8f)]
        private const string editor_name = "技能/更改鱼状态";
        
        public Node_StateMachineFish.EState new_state;
        
        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            Fish fish = player.rod.fish;
            // Both branches return Success. With no fish on the rod, nothing changes, yet a parent
            // sequence still continues.
            if (fish != null ) {
                (fish.ai as Node_StateMachineFish).ChangeState (new_state);
                return EResult.Success;
            }
            return EResult.Success;
        }
    }
}
