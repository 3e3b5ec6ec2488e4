/*
 * Waits for the fight result cached in mapCache, then opens the result UI for the returned fish
 * and destroys the fish object.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ShowResultUI : Node
    {
        [MenuOrder(5.7f)]
        private const string editor_name = "技能/弹出结算";
        
        private bool started;

        protected override EResult OnExec(float deltaTime)
        {
            // Null means no answer yet, so the node keeps returning Running. A non-zero code
            // fails, and so does an empty rod.
            if (CacheMgr.Instance.mapCache.fightResult == null)
            {
                return EResult.Running;
            }

            if (CacheMgr.Instance.mapCache.fightResult.code != 0)
            {
                return EResult.Fail;
            }

            var fish = Player.Instance.rod.fish;
            
            if (fish != null)
            {
                // Both fish_id and new_fish must be present, since Value on an empty nullable
                // throws.
                int id = CacheMgr.Instance.mapCache.fightResult.fish_id.Value;
                int newFish = CacheMgr.Instance.mapCache.fightResult.new_fish.Value;
                ResultUI.Open(id, newFish);
                GameObject.Destroy (fish.gameObject);
                return EResult.Success;
            }
            return EResult.Fail;
        }
    }
}
