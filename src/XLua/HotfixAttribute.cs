using System;

namespace XLua
{
    /// <summary>
    /// Marks a type whose methods may be replaced from Lua; the flag says how the patch is made.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless)
        {
        }
    }
}
