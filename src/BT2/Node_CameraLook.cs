/*
 * Behaviour-tree node that returns Success on its first tick, so a parent sequence moves straight
 * on to its next child.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CameraLook : Node
    {
        [MenuOrder(5.8f)]
        private const string editor_name = "技能/相机跟随鱼钩";
        
        public float time;
        protected override EResult OnExec (float deltaTime)
        {
            return EResult.Success;
        }
    }
}
