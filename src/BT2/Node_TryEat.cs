/*
 * Behaviour-tree node that makes the fish dart to the hook and then pull back to a point behind
 * where it started, using two chained DOTween moves. On the first tick it picks a random back
 * distance and starts the forward tween. When that tween completes, it starts the return tween,
 * and the return tween's completion sets finished. Every tick first checks isMyFood; if the check
 * is false, the node kills the active tween and fails.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace BT2
{
    public class Node_TryEat : FindAiNode
    {
        // editor

        [MenuOrder(5.8f)]
        private const string editor_name = "AI/尝试咬钩";

        public bool lookHook;
        public float duration;
        public Ease ease;

        /// <summary>
        /// Element 0 is the minimum back distance and element 1 is the maximum.
        /// </summary>
        public float[] back_range;

        private bool finished;
        
        private bool started;
        private Tweener tr;
        private Vector3 backPos;
        
        public override void ResetState()
        {
            base.ResetState();

            finished = false;
            started = false;
            tr = null;
        }
        /// <summary>
        /// Kills whichever leg is still moving when the node is cleared.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if(tr!=null) tr?.Kill();
            tr = null;
        }
        protected override EResult OnExec(float deltaTime)
        {
            
            if (!userData.isMyFood())
            {
                tr?.Kill();
                tr = null;
                return EResult.Fail;
            }
            if (!started)
            {
                started = true;
                
                // 到达浮标

                var mpos = Player.Instance.rod.FishHookPosition;
                mpos.y = userData.transform.position.y;

                // For example, back_range {1, 3} gives a float between 1 and 3 units.
                var backLen = UnityEngine.Random.Range(back_range[0], back_range[1]);

                // The direction from the fish to the hook is flattened to the horizontal plane and
                // normalized. Subtracting it places backPos behind the fish's start, on the side
                // away from the hook.
                var vector = mpos - userData.transform.position;
                vector.y = 0;
                vector.Normalize();

                backPos = userData.transform.position - vector * backLen;
                tr = userData.transform.DOMove(mpos, duration).SetEase(ease);
                tr.onComplete += () =>
                {
                    // 反向拉回
                    tr = userData.transform.DOMove(backPos, duration).SetEase(ease);
                    tr.onComplete += () =>
                    {
                        finished = true;
                    };
                };
            }

            if (!finished)
            {
                return EResult.Running;
            }
            return EResult.Success;
        }
    }
}
