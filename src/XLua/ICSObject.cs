/*
 * Lists the member kinds for lazy binding and declares delegates that check or cast the value at
 * index idx of state L.
 */
using System;

namespace XLua
{
    public enum LazyMemberTypes
    {
        Method = 0,
        FieldGet = 1,
        FieldSet = 2,
        PropertyGet = 3,
        PropertySet = 4,
        Event = 5
    }

    public delegate object ObjectCast(IntPtr L, int idx, object target);
    public delegate bool ObjectCheck(IntPtr L, int idx);
}
