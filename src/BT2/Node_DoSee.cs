/*
 * Behaviour-tree node that moves the fish around the rod's hook position and turns it to face the
 * hook, for duration seconds. It accumulates deltaTime and returns Running on each tick until the
 * total exceeds duration, then returns Success.
 */
using UnityEngine;

namespace BT2
{
    public class Node_DoSee : FindAiNode
    {
        // editor

        [MenuOrder(5.8f)]
        private const string editor_name = "AI/鱼警惕观察";

        public float duration;

        public float angleSpeed;

        public float maxAngle;

        private float _timer = 0;
        public override void ResetState()
        {
            base.ResetState();

            // Clearing the timer lets a rerun of the node count its full duration again.
            _timer = 0;
        }
        protected override EResult OnExec(float deltaTime)
        {
            _timer += deltaTime;
            if (_timer > duration)
            {
                return EResult.Success;
            }

            // 绕浮标旋转
            var offset = Player.Instance.rod.FishHookPosition - userData.transform.position;
            // The rotation is about world Y by angleSpeed*deltaTime degrees, so angleSpeed 90 with
            // a 0.1 s tick gives a 9 degree turn. Rotation keeps the vector's length, so the fish
            // stays at the same distance from the hook.
            var turnedOffset = Quaternion.Euler(0, angleSpeed * deltaTime, 0) * offset;

            var newPos = Player.Instance.rod.FishHookPosition + turnedOffset;
            
            userData.transform.position = newPos;
            userData.transform.LookAt(Player.Instance.rod.FishHookPosition);

            return EResult.Running;
        }
    }
}
