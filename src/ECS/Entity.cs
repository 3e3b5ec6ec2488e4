/*
 * Networked Unity behaviour that owns a list of plain SystemBase objects and drives them from its
 * own Update, LateUpdate and OnDestroy, passing Time.deltaTime to the update calls. Systems are
 * added with AddSystem and looked up by type in the order they were added. InitComponents runs
 * InitData on the GameObject's ComponentBase components, but nothing here calls it, so subclasses
 * must do so.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace ECS
{
    public class Entity : NetworkBehaviour
    {
        protected List<SystemBase> system_list = new List<SystemBase>();

        /// <summary>
        /// Returns the first system that is a T, including subclasses of T, or null when there is
        /// none.
        /// </summary>
        public T GetSystem<T>() where T : SystemBase
        {
            foreach (var system in system_list)
            {
                if (system is T) return system as T;
            }
            return null;
        }

        /// <summary>
        /// Works like GetSystem, but the system must also pass func. func is called only on systems
        /// that are of type T.
        /// </summary>
        public T FindSystem<T>(Func<T,bool> func)where T : SystemBase
        {
            foreach (var system in system_list)
            {
                if (system is T && func(system as T))
                    return system as T;
            }
            return null;
        }
        
        /// <summary>
        /// Hides Component.GetComponent with the same lookup on this GameObject.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            return this.gameObject.GetComponent<T>();
        }
        public T[] GetComponents<T>() where T : Component
        {
            return this.gameObject.GetComponents<T>();
        }

        /// <summary>
        /// Returns the entity itself, so several AddSystem calls can be chained.
        /// </summary>
        public Entity AddSystem(SystemBase system)
        {
            system_list.Add(system);
            return this;
        }

        #region 自定义虚函数

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        protected void InitComponents()
        {
            var components = GetComponents<ComponentBase>();
            foreach (var com in components)
            {
                com.InitData();
            }
        }


        /// <summary>
        /// Systems are updated in the order they were added. The same order holds for LateUpdate
        /// and OnDestroy.
        /// </summary>
        protected virtual void Update()
        {
            foreach (var system in system_list)
            {
                system.Update(Time.deltaTime);
            }
        }

        protected virtual void LateUpdate()
        {
            foreach (var system in system_list)
            {
                system.LateUpdate(Time.deltaTime);
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (var system in system_list)
            {
                system.OnDestroy();
            }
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
