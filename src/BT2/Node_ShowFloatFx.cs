/*
 * Shows or hides the rod's float effect according to bShow, logging the flag with the root's
 * showName, and returns Success at once.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ShowFloatFx : Node
    {
        [MenuOrder(5.1f)]
        private const string editor_name = "技能/显示浮漂特效";

        [EditorName("显示")]
        public bool bShow = false;

        protected override EResult OnExec (float deltaTime)
        {
            Debug.Log("显示浮漂特效 " + bShow.ToString() + rootNode.showName);
            Player.Instance.rod.ShowFloatFX(this.bShow);
            return EResult.Success;
        }
    }
}
