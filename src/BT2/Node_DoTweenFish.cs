/*
 * Behaviour-tree node that starts one DOTween move of the fish on its first tick. The target is
 * either the hook, at the fish's own height plus an offset, or a point offset from the fish
 * itself. started makes sure the tween is started only once per run. With waitForEnd, finished is
 * set only by the tween's completion callback, and the node returns Running until then and Success
 * afterwards. Without waitForEnd the node succeeds on the first tick and leaves the tween running.
 * lookHook turns the fish toward the hook, level with it, on each later tick.
 */
using DG.Tweening;
using UnityEngine;

namespace BT2
{
    public class Node_DoTweenFish : FindAiNode
    {
        // editor

        [MenuOrder(5.8f)]
        private const string editor_name = "AI/鱼DoTween";
        
        public bool moveToHook;
        
        public Vector3 offset;
        public float duration;
        public Ease ease;
        public int loops = 1;
        public LoopType loopType;
        public bool waitForEnd;
        public bool lookHook;

        /// <summary>
        /// This is set to true only by the onComplete callback of a waited tween.
        /// </summary>
        private bool finished;
        
        private bool started;

        /// <summary>
        /// This is stored only when waitForEnd is set, so ResetState has a tween to kill.
        /// </summary>
        private Tweener waitTween;
        
        public override void ResetState()
        {
            base.ResetState();

            finished = false;
            started = false;
            // A tween still running from the last run would go on moving the fish and finish
            // this run early.
            waitTween?.Kill();
            waitTween = null;
        }
        protected override EResult OnExec(float deltaTime)
        {
            if (!started)
            {
                started = true;
                
                if (moveToHook)
                {
                    // 到达浮标
                    if (!userData.isMyFood())
                    {
                        return EResult.Fail;
                    }
                    var mpos = Player.Instance.rod.FishHookPosition;
                    // The target takes the fish's own height. TransformVector then adds offset in
                    // the fish's rotated and scaled axes, so the fish stops beside the hook rather
                    // than at it.
                    mpos.y = userData.transform.position.y;

                    mpos += userData.transform.TransformVector(offset);
                    
                    var tweener = userData.transform.DOMove(mpos, duration).SetLoops(loops, loopType)
                        .SetEase(ease);
                    if (waitForEnd) { waitTween = tweener; tweener.onComplete += () => { finished = true; }; }
                    else
                    {
                        return EResult.Success;
                    }
                }
                else
                {
                    // 游动
                    var mpos = userData.transform.TransformPoint(offset);
                    mpos.y = userData.transform.position.y;
                    var tweener = userData.transform.DOMove(mpos, duration).SetLoops(loops, loopType)
                        .SetEase(ease);
                    if (waitForEnd) { waitTween = tweener; tweener.onComplete += () => { finished = true; }; }
                    else
                    {
                        // Without waitForEnd, the tween goes on by itself and this first tick
                        // returns before the lookHook step.
                        return EResult.Success;
                    }
                }
            }

            if (lookHook)
            {
                var mpos = Player.Instance.rod.FishHookPosition;
                mpos.y = userData.transform.position.y;
                userData.transform.LookAt(mpos);
            }

            if (!finished)
            {
                return EResult.Running;
            }
            return EResult.Success;
        }
    }
}
