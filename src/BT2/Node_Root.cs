using System;
using UnityEngine;

namespace BT2
{
    /// <summary>
    /// Top of a tree kept in a NodeAsset and found by id. It runs its children in order: a child's
    /// Success moves on to the next child in the same tick, Fail or Running is passed on, and the
    /// root succeeds once every child has.
    /// </summary>
    [Serializable]
    public class Node_Root : Node
    {
        public int id;

        public string showName;

        /// <summary>
        /// The GameMap, Player or Fish running this copy of the tree; set after DeepClone.
        /// </summary>
        [NonSerialized]
        public object userObject;

        private int _index;

        public override void ResetState()
        {
            _index = 0;
            base.ResetState();
        }

        protected override EResult OnExec(float deltaTime)
        {
            while (_index < children.Count)
            {
                var result = children[_index].Exec(deltaTime);
                if (result != EResult.Success)
                {
                    return result;
                }
                _index++;
            }
            return EResult.Success;
        }
    }
}
