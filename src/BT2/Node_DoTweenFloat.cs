/*
 * Bobs the float once with DOTween and returns Success at once, without waiting for the tween.
 */
using UnityEngine;
using DG.Tweening;
namespace BT2
{
    public class Node_DoTweenFloat : Node
    {
        [MenuOrder(5.8f)]
        private const string editor_name = "技能/浮漂动画";
        
        public float yoffset;
        public float duration;

        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            // The target is the current y plus yoffset, and two Yoyo loops go up and back. For
            // example, y 0, yoffset 0.3 and duration 0.5 reach 0.3 at 0.5 s and 0 again at 1 s.
            player.rod.FishFloat.transform.DOMoveY (yoffset + player.rod.FishFloat.transform.position.y, duration)
                .SetLoops (2, LoopType.Yoyo);
            return EResult.Success;
        }
    }
}
