/*
 * Plain base class for per-entity logic. Entity calls Update, LateUpdate and OnDestroy on each
 * system it holds; all three are empty here.
 */
using UnityEngine;

namespace ECS
{
    public class SystemBase
    {
        public Entity entity;
        public SystemBase(Entity entity)
        {
            this.entity = entity;
        }
        public virtual void Update(float deltaTime)
        {
        }
        public virtual void LateUpdate(float deltaTime)
        {
        }
        public virtual void OnDestroy()
        {
            
        }
    }
}
