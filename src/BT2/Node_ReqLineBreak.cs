/*
 * Asks the server whether the line breaks for the fish on the rod, and stores the answer in result
 * when it arrives. The node itself succeeds at once; Node_HoldSimulate reads result on later
 * ticks.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ReqLineBreak : Node
    {
        [MenuOrder(5.95f)]
        private const string editor_name = "技能/请求断线结果";
        
        [HideInInspector]
        public int? result;

        public override void ResetState()
        {
            base.ResetState();
            this.result = null;
        }

        private void OnRodBreak(protobuf.AckFightBreak ack)
        {
            // A non-zero code shows a tip and is taken as 1, the value Node_HoldSimulate treats as
            // a break.
            if (ack.code != 0)
            {
                UIPanelMessageBox.OpenTips(ack.code);
                result = 1;
            }
            else
            {
                // With code 0, the ack must carry a result, since Value on an empty nullable
                // throws.
                result = ack.result.Value;
            }
        }

        public override void Clear()
        {
            // Removing the handler means an answer arriving after Clear no longer writes result.
            CacheMgr.Instance.mapCache.onFightRodBreak -= OnRodBreak;
            base.Clear();
        }
                
        protected override EResult OnExec (float deltaTime)
        {
            var player = Player.Instance;
            
            Fish fish = player.rod.fish;
            if (fish == null)
            {
                // Without a fish, nothing is sent and no handler is added.
                return EResult.Fail;
            }
            
            // Unsubscribes first, so a run after a reset without Clear adds no second handler.
            CacheMgr.Instance.mapCache.onFightRodBreak -= OnRodBreak;
            CacheMgr.Instance.mapCache.onFightRodBreak += OnRodBreak;
            
            CacheMgr.Instance.mapCache.SendReqFightBreak(fish.data.size);
            return EResult.Success;
        }
    }
}
