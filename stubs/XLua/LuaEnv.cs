// Stand-in for xLua's LuaEnv: a Lua state (NLua over KeraLua's native Lua 5.4) whose `require`
// consults the loaders added with AddLoader before Lua's own searchers.
using System;
using System.Collections.Generic;
using System.Text;
using KeraLua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        /// <summary>
        /// Returns the chunk for a module name, or null when this loader does not have it. The
        /// loader may change filepath; the new value names the chunk in Lua's error messages.
        /// </summary>
        public delegate byte[] CustomLoader(ref string filepath);

        // The searcher is written in Lua so that errors are raised by Lua itself: the C# function
        // it calls never raises, it returns nil (not found), false and a message (a loader
        // failed), or the chunk's bytes and its name.
        const string InstallSearcher = @"
local find = ...
table.insert(package.searchers, 2, function(name)
    local chunk, path = find(name)
    if chunk == nil then
        return ""no field in CustomLoaders for '"" .. name .. ""'""
    end
    if chunk == false then
        error(""error loading module '"" .. name .. ""' from CustomLoader:\n\t"" .. path, 0)
    end
    local f, err = load(chunk, '@' .. path)
    if not f then
        error(""error loading module '"" .. name .. ""' from CustomLoader:\n\t"" .. err, 0)
    end
    return f, path
end)
";

        readonly NLua.Lua lua;
        readonly List<CustomLoader> loaders = new List<CustomLoader>();
        // Held here so the native side's pointer to it stays valid while the state lives.
        readonly LuaFunction findInLoaders;
        bool disposed;

        public LuaEnv()
        {
            lua = new NLua.Lua();
            lua.State.Encoding = Encoding.UTF8;
            findInLoaders = FindInLoaders;

            var state = lua.State;
            if (state.LoadString(InstallSearcher, "=LuaEnv") != LuaStatus.OK)
                throw new LuaException(PopMessage(state));
            state.PushCFunction(findInLoaders);
            if (state.PCall(1, 0, 0) != LuaStatus.OK)
                throw new LuaException(PopMessage(state));
        }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        /// <summary>
        /// Runs the chunk at once and returns what it returns (an empty array when it returns
        /// nothing). A Lua error, in the chunk or in a module it requires, throws LuaException.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(LuaEnv));
            try
            {
                return lua.DoString(chunk, chunkName);
            }
            catch (NLua.Exceptions.LuaException e)
            {
                throw new LuaException(e.Message, e);
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            lua.Dispose();
        }

        int FindInLoaders(IntPtr statePtr)
        {
            var state = KeraLua.Lua.FromIntPtr(statePtr);
            string name = state.ToString(1, false);
            try
            {
                foreach (var loader in loaders)
                {
                    string path = name;
                    byte[] bytes = loader(ref path);
                    if (bytes != null)
                    {
                        state.PushBuffer(bytes);
                        state.PushString(path ?? name);
                        return 2;
                    }
                }
                state.PushNil();
                return 1;
            }
            catch (Exception e)
            {
                state.PushBoolean(false);
                state.PushString(e.GetType().Name + ": " + e.Message);
                return 2;
            }
        }

        static string PopMessage(KeraLua.Lua state)
        {
            string message = state.ToString(-1, false);
            state.Pop(1);
            return message;
        }
    }

    /// <summary>Raised for an error in Lua code run by a LuaEnv.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }

        public LuaException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
