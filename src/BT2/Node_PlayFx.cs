/*
 * Spawns fxPrefab as a child of the scene object named targetObject, at offset in that object's
 * local space. It destroys the effect after lifetime seconds.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayFx : Node
    {
        [MenuOrder(5.2f)]
        private const string editor_name = "技能/播放特效";

        public string targetObject;
        public Vector3 offset;
        public float lifetime = 1;
        public GameObject fxPrefab;
        protected override EResult OnExec (float deltaTime)
        {
            var go = GameObject.Find(targetObject);
            // GameObject.Find sees only active objects, so a hidden or absent target gives Fail
            // and spawns nothing.
            if (go == null)
            {
                return EResult.Fail;
            }
            
            var fx = GameObject.Instantiate (this.fxPrefab, go.transform);
            fx.transform.localPosition = offset;
            
            Destroy (fx, this.lifetime);
            return EResult.Success;
        }
    }
}
