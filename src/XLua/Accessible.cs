/*
 * Declares RawObject, which exposes a wrapped Target, and the xLua flag enums for hotfix, code
 * generation and optimization settings.
 */
using System;

namespace XLua
{
	public interface RawObject
	{
        object Target { get; }
	}

    [Flags]
    public enum HotfixFlag
    {
        Stateless = 0,
        /// <summary>
        /// Setting Obsolete's error argument to true turns any use of Stateful into a compile
        /// error.
        /// </summary>
        [Obsolete("use xlua.util.state instead!", true)]
        Stateful = 0x1, //Obsolete：must not use this flag any more. 
        ValueTypeBoxing = 0x2,
        IgnoreProperty = 0x4,
        IgnoreNotPublic = 0x8,
        Inline = 0x10,
        IntKey = 0x20,
        AdaptByDelegate = 0x40,
        IgnoreCompilerGenerated = 0x80,
        NoBaseProxy = 0x100
    }

    public enum GenFlag
    {
        No = 0,
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1
    }

    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1
    }
}
