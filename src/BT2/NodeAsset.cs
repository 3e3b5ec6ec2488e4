/*
 * ScriptableObject asset that holds a list of root nodes, hidden from the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BT2
{
    public class NodeAsset : ScriptableObject
    {
        [HideInInspector]
        public List<Node_Root> nodes;
    }
}
