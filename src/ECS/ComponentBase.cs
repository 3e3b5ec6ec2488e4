/*
 * Networked base component with an InitData hook. Entity.InitComponents calls this hook on every
 * ComponentBase on the same GameObject. Its network serialization writes nothing and reports that
 * nothing changed.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;

namespace ECS
{
    public class ComponentBase : NetworkBehaviour
    {

        #region 自定义的虚函数
        /// <summary>
        /// 初始化数据
        /// </summary>
        public virtual void InitData()
        {
        }

        #endregion


        #region UNet模板生成的函数

        private void UNetVersion()
        {
        }

        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            return false;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        #endregion
    }
}
