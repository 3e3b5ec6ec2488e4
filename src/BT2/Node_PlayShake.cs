/*
 * Starts a phone vibration through API.setVibrator and returns Success at once, without waiting
 * for it to end.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayShake : Node
    {
        [MenuOrder(5.3f)]
        private const string editor_name = "技能/手机震动";

        public API.EVibratorStyle style;
        [EditorName("持续时间")]
        public float time;
        [EditorName("震动间隔")]
        public float timeSpan;
        [EditorName("震动强度")]
        public float intensity = 1;

        [EditorName("安卓震动波形")]
        public string androidShakeWave = "";
        [EditorName("安卓单次震动时间")]
        public float androidShakeTime = 0.2f;
        
        [EditorName("震动一次")]
        public bool playOnce = false;
        protected override EResult OnExec (float deltaTime)
        {
            // With playOnce, the call passes only style, wave, single pulse time and intensity.
            // Otherwise, time and timeSpan are passed as well, ahead of the Android settings.
            if (this.playOnce)
            {
                API.setVibrator (this.style, this.androidShakeWave, this.androidShakeTime, this.intensity);
            }
            else
            {
                API.setVibrator(this.style, this.time, this.timeSpan, this.intensity, this.androidShakeWave, this.androidShakeTime);
            }
            return EResult.Success;
        }
    }
}
