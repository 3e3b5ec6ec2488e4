/*
 * Runs the hold-to-reel struggle for a fish that has truly bitten. On the first tick, OnStart
 * needs the button held and a fish whose state machine is in RealEat. It then moves that fish to
 * Struggle, spawns a water effect at the float and draws a random hold time from the range for its
 * size. On every later tick, OnUpdate fails if the button is released or the fish is gone, and
 * succeeds once the hold time is reached. Near the end, it reads the answer of an earlier
 * Node_ReqLineBreak to decide whether the line snaps. OnEnd then sends a fish that was not landed
 * to Escape and removes the spawned effects.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

namespace BT2
{
    public class Node_HoldSimulate : Node
    {
        [MenuOrder(5.2f)]
        private const string editor_name = "技能/仿真收杆过程";

        [Serializable]
        public class ShakeData
        {
            public API.EVibratorStyle style;
            [EditorName("震动间隔")]
            public float timeSpan;
            [EditorName("震动强度")]
            public float intensity;
            [EditorName("安卓震动间隔")]
            public float androidTimeSpan;
            [EditorName("安卓震动波形")]
            public string androidShakeWave = "";
            [EditorName("安卓单次震动时间")]
            public float androidShakeTime = 0.2f;
        }
        [Serializable]
        public class FXData
        {
            public GameObject fx;
            public Vector3 offset;
        }
        public ShakeData[] shakes;
        public FXData[] float_fx;
        /// <summary>
        /// Length in seconds of the closing window in which the line-break answer is read. With
        /// hold time 3 and window 1, reading starts once the timer passes 2.
        /// </summary>
        public float check_last_time;

        private float _timer;
        private float _shakeTimer;

        
        private bool playfxonce = false;
        private float _fxTimer;
        private bool checkCutOff = false;
        
        /// <summary>
        /// Two-element [min, max] ranges for the random hold time: small for size 0, mid for size
        /// 1, big for size 2.
        /// </summary>
        public float[] big_struggle;
        public float[] mid_struggle;
        public float[] small_struggle;
        
        /// <summary>
        /// Drawn once per run in OnStart and compared against _timer in OnUpdate.
        /// </summary>
        private float hold_press_time;

        /// <summary>
        /// False after ResetState, which makes the next OnExec run OnStart.
        /// </summary>
        private bool started;
        /// <summary>
        /// Passed to the rope's BreakLine when the answer says the line breaks.
        /// </summary>
        public int lineBreakPosIndex;

        public override void ResetState()
        {
            base.ResetState();
            this.started = false;
            this._timer = 0;
            this._shakeTimer = 0;
            this.checkCutOff = false;
            // ResetState only forgets the spawned effects; OnEnd is where they are stopped and
            // destroyed.
            this.floatFxList.Clear();
        }

        private List<GameObject> floatFxList = new List<GameObject>();
        private EResult OnStart()
        {
            var player = Player.Instance;
            if (!player.isPressed)
            {
                return EResult.Fail;
            }
            var fish = player.rod.fish;
            if (fish == null)
            {
                return EResult.Fail;
            }
            
            Node_StateMachineFish ai = fish.ai as Node_StateMachineFish;
            // Any state other than RealEat ends the run with Fail, and OnEnd then sends the fish
            // to Escape.
            if ((ai.current_state as Node_StateFishBase).state != Node_StateMachineFish.EState.RealEat) {
                return EResult.Fail;
            }
            
            ai.ChangeState(Node_StateMachineFish.EState.Struggle);
            
            int size = fish.data.size;
            var offset = this.float_fx[size].offset;
            // Spawned in world space without a parent, so it stays where the float was. The list
            // lets OnEnd clean it up.
            GameObject floatFx = GameObject.Instantiate(this.float_fx[size].fx, GameMap.Instance.GetWaterPos(player.rod.FishFloat.TransformPoint(offset)), Quaternion.identity);
            this.floatFxList.Add(floatFx);
            
            // Random.Range on floats may return either bound. A size outside 0 to 2 logs an error
            // and fails.
            if (fish.data.size == 0) {
                hold_press_time = UnityEngine.Random.Range (small_struggle [0], small_struggle [1]);
            } else if (fish.data.size == 1) {
                hold_press_time = UnityEngine.Random.Range (mid_struggle [0], mid_struggle [1]);
            } else if (fish.data.size == 2) {
                hold_press_time =  UnityEngine.Random.Range (big_struggle [0], big_struggle [1]);
            } else {
                Debug.LogError ("无效的鱼尺寸");
                return EResult.Fail;
            }
            return EResult.Running;
        }
        
        private EResult OnUpdate(float deltaTime)
        {
            var player = Player.Instance;
            if (!player.isPressed)
            {
                return EResult.Fail;
            }

            var fish = player.rod.fish;
            if (fish == null)
            {
                return EResult.Fail;
            }
            var holdTime = this.hold_press_time;
            this._timer += deltaTime;
            // With hold time 2.4 and 0.5 s ticks, the run succeeds on the tick where the timer
            // reaches 2.5.
            if (_timer >= holdTime)
            {
                return EResult.Success;
            }
            // The answer is read only inside the closing window, and only until one non-break
            // answer has been seen. While no answer has arrived, it is checked again on every
            // tick.
            if (_timer < holdTime && !this.checkCutOff && holdTime - _timer < this.check_last_time) {
                if (GetPreNode<Node_ReqLineBreak>(true).result.HasValue) {
                    // A result of 1 snaps the line at lineBreakPosIndex and fails, which sends the
                    // fish to Escape in OnEnd. Any other value sets checkCutOff so the run can
                    // finish.
                    if (GetPreNode<Node_ReqLineBreak>(true).result == 1)
                    {
                        player.rod.rope.BreakLine(this.lineBreakPosIndex);
                        return EResult.Fail;
                    }
                    checkCutOff = true;
                }
            }
            var size = fish.data.size;
            this._shakeTimer += deltaTime;
            // Subtracting the period keeps the pulse rhythm. With period 0.3 and 0.2 s ticks, the
            // timer reads 0.2, then 0.4 (pulse, 0.1 left), then 0.3 (pulse, 0 left).
            if (this._shakeTimer >= this.shakes[size].androidTimeSpan)
            {
                this._shakeTimer -= this.shakes[size].androidTimeSpan;
                API.setVibrator(this.shakes[size].style, this.shakes[size].androidShakeWave, this.shakes[size].androidShakeTime, this.shakes[size].intensity);
            }
            

            return EResult.Running;
        }

        private void OnEnd()
        {
            // Fail is the only non-Success result that reaches OnEnd. Every failed run, even one
            // failing in OnStart, therefore sends a present fish to Escape.
            if (this.execResult != EResult.Success)
            {
                var fish = Player.Instance.rod.fish;
                if (fish != null)
                {
                    (fish.ai as Node_StateMachineFish).ChangeState(Node_StateMachineFish.EState.Escape);
                }
            }
            foreach (var item in this.floatFxList)
            {
                // Each effect stops and clears its particles at once, and its object is destroyed
                // a second later.
                item.GetComponentInChildren<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                Destroy(item, 1);
            }
            this.floatFxList.Clear();
        }

        /// <summary>
        /// Result of the last OnStart or OnUpdate, read by OnEnd.
        /// </summary>
        private EResult execResult;
        protected override EResult OnExec(float deltaTime)
        {
            if (!this.started)
            {
                this.started = true;
                this.execResult = this.OnStart();
                // When OnStart returns Running, control falls through, so OnUpdate runs in the
                // same tick and already counts its deltaTime.
                if (this.execResult != EResult.Running)
                {
                    this.OnEnd();
                    return this.execResult;
                }
            }
            
            this.execResult = this.OnUpdate(deltaTime);
            // started stays true after the end. Without ResetState, a later tick skips OnStart and
            // goes straight to OnUpdate with the old timer.
            if (this.execResult != EResult.Running)
            {
                this.OnEnd();
                return this.execResult;
            }
            return EResult.Running;
        }
    }
}
