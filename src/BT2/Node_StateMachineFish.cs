/*
 * State machine node whose children are fish state nodes. It maps each child's EState value to
 * that child's index, so a state can be switched by enum instead of by position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BT2
{
    public class Node_StateMachineFish : Node_StateMachine
    {
        private const string menu_name = "添加鱼状态机";

        public enum EState
        {
            Idle,
            Escape,
            Look,
            RealEat,
            Scare,
            Struggle,
            TryEat,
            GetUp,
        }
        
        /// <summary>
        /// This map is filled in ResetState from the children. If two children share a state, the
        /// later index overwrites the earlier one.
        /// </summary>
        private Dictionary<EState, int> states = new Dictionary<EState, int>();
        
        /// <summary>
        /// Returns an empty string when every child is a fish state node. Otherwise it returns a
        /// message as soon as it finds a child that is not.
        /// </summary>
        public override string Validate()
        {
            foreach (var child in children)
            {
                if (!(child is Node_StateFishBase))
                {
                    return "子节点必须是鱼状态节点";
                }
            }
            
            return "";
        }

        /// <summary>
        /// The map is rebuilt before base.ResetState, so it matches the current child list. For
        /// example, children Idle then Scare give Idle to 0 and Scare to 1.
        /// </summary>
        public override void ResetState()
        {
            states.Clear();
            for (int i = 0; i < children.Count; i++)
            {
                var node = children[i] as Node_StateFishBase;
                states[node.state] = i;
            }
            base.ResetState();
        }

        /// <summary>
        /// Looks up the child index for the enum and passes it to the index-based ChangeState. A
        /// state with no mapped child only logs an error.
        /// </summary>
        public void ChangeState(EState state)
        {
            if (states.TryGetValue(state, out var v))
            {
                ChangeState(states[state]);
            }
            else
            {
                Debug.LogError("无效的状态 "+state);
            }
        }
    }
}
