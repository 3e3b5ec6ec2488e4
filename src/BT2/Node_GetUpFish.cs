/*
 * Logs an analytics event for the settlement type, then sends the fight-result request with the
 * fish size and that type.
 */
using UnityEngine;

namespace BT2
{
    public class Node_GetUpFish : Node
    {
        [MenuOrder(5.7f)]
        private const string editor_name = "技能/请求结算";
        
        [EditorDescription("0钓到鱼，1逃跑，2断线，3空竿")]
        [EditorName("结算类型")]
        public int type;
        
        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            // Type 0 sends no analytics event. Types 1, 2 and 3 each send one with their own fixed
            // arguments.
            if (type == 1)
                ThinkingDataHelper.fight_result ("否", "", "", "", "后", "否", "否", "是","");
            else if (type == 2)
                ThinkingDataHelper.fight_result ("是", "", "", "", "后", "否", "否", "是","");
            else if (type == 3)
                ThinkingDataHelper.fight_result ("否", "", "", "", "前", "否", "是", "否","");

            Fish fish = player.rod.fish;
            // The server request goes out only when a fish is on the rod, yet the node returns
            // Success either way.
            if (fish != null) {
                CacheMgr.Instance.mapCache.SendReqFightResult (fish.data.size, type);
                return EResult.Success;
            }
            return EResult.Success;
        }
    }
}
