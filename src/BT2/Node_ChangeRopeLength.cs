/*
 * Scales the rope under the player through its length_factor. Clear puts the factor back to 1, the
 * unscaled length.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ChangeRopeLength : Node
    {
        [MenuOrder(5.94f)]
        private const string editor_name = "技能/更改鱼线长度";
        
        public float factor;

        public override void Clear ()
        {
            Player player = Player.Instance;
            Rope lightRope = player.GetComponentInChildren<Rope> ();
            lightRope.length_factor = 1f;

            base.Clear ();
        }
        
        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            // Looks the rope up again on each run and returns Success on the same tick.
            Rope lightRope = player.GetComponentInChildren<Rope> ();
            lightRope.length_factor = factor;
            return EResult.Success;
        }
    }
}
