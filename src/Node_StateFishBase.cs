/*
 * Shared base for fish state nodes that carries the state id and finds the owning fish state
 * machine.
 */
using BT2;
using DG;
using DG.Tweening;
using UnityEngine;

public class Node_StateFishBase : Node_State
{
    public Node_StateMachineFish.EState state;
    public Node_StateMachineFish stateMgr
    {
        get
        {
            return GetPreNode<Node_StateMachineFish>();
        }
    }
}
