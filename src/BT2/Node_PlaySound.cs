/*
 * Plays sound once on the player's audio source and returns Success immediately. PlayOneShot lets
 * clips overlap.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlaySound : Node
    {
        [MenuOrder(5.1f)]
        private const string editor_name = "技能/播放音效";

        public AudioClip sound;

        protected override EResult OnExec (float deltaTime)
        {
            Player.Instance.audioSource.PlayOneShot (this.sound);
            return EResult.Success;
        }
    }
}
