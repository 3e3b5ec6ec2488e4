/*
 * Spawns fxPrefab at the water surface under a point offset from the float, in world space without
 * a parent.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayFxAtFloat : Node
    {
        [MenuOrder(5.4f)]
        private const string editor_name = "技能/播放浮漂特效";

        public Vector3 offset;
        public float lifetime = 1;
        public GameObject fxPrefab;

        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            // A null prefab only logs a warning and still returns Success, so the tree goes on.
            if (this.fxPrefab == null) {
                Debug.LogWarning ("fxPrefab == null ");
                return EResult.Success;
            }
            GameObject fx = GameObject.Instantiate (this.fxPrefab, GameMap.Instance.GetWaterPos (player.rod.FishFloat.TransformPoint (offset)), Quaternion.identity);
            // A lifetime of zero or less leaves the effect in the scene.
            if (this.lifetime > 0) {
                Destroy (fx, this.lifetime);
            }
            return EResult.Success;
        }
    }
}
