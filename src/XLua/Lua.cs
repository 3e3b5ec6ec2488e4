/*
 * Declares the native callback delegate and the enums for garbage-collector options, thread status
 * and value types.
 */
using System;

namespace XLua
{
    namespace LuaDLL
    {
        public delegate int lua_CSFunction(System.IntPtr L);
    }

		public enum LuaGCOptions
		{
			LUA_GCSTOP = 0,
			LUA_GCRESTART = 1,
			LUA_GCCOLLECT = 2,
			LUA_GCCOUNT = 3,
			LUA_GCCOUNTB = 4,
			LUA_GCSTEP = 5,
			LUA_GCSETPAUSE = 6,
			LUA_GCSETSTEPMUL = 7,
		}

        // Thread Status
        public enum LuaThreadStatus
        {
            /// <summary>
            /// LUA_RESUME_ERROR is negative, so it differs from every status from 0 to 5.
            /// </summary>
            LUA_RESUME_ERROR = -1,
            LUA_OK = 0x0,
            LUA_YIELD = 0x1,
            LUA_ERRRUN = 0x2,
            LUA_ERRSYNTAX = 0x3,
            LUA_ERRMEM = 0x4,
            LUA_ERRERR = 0x5,
        }

		/// <summary>
		/// Members are out of numeric order; only each explicit value matters.
		/// </summary>
		public enum LuaTypes
		{
			LUA_TNONE = -1,
			LUA_TNIL = 0x0,
			LUA_TNUMBER = 0x3,
			LUA_TSTRING = 0x4,
			LUA_TBOOLEAN = 0x1,
			LUA_TTABLE = 0x5,
			LUA_TFUNCTION = 0x6,
			LUA_TUSERDATA = 0x7,
			LUA_TTHREAD = 0x8,
			LUA_TLIGHTUSERDATA = 0x2,
		}
}
