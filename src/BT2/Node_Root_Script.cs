/*
 * Root node variant holding a language choice, showLan, that defaults to CSharp. Its ResetState
 * adds nothing to the base root.
 */
using UnityEngine;

namespace BT2
{
    public class Node_Root_Script : Node_Root
    {
        public enum ELanguage
        {
            CSharp,
            Lua,
            Cpp,
            Java,
        }
        
        public ELanguage showLan = ELanguage.CSharp;
        
        public override void ResetState()
        {
            base.ResetState();
        }
    }
}
