using System.Collections.Generic;
using System.Text;
using XLua;
using Xunit;

namespace Tests.Sdk
{
    // Engine.ResUpdate starts the game's Lua with `require 'hotfix'` and `require 'main'`, the
    // scripts coming from the loader it adds (ResourceMgr.LoadLua).
    public class LuaEnvTests
    {
        static LuaEnv EnvWith(Dictionary<string, string> scripts, List<string> asked)
        {
            var env = new LuaEnv();
            env.AddLoader((ref string name) =>
            {
                asked.Add(name);
                string text;
                return scripts.TryGetValue(name, out text) ? Encoding.UTF8.GetBytes(text) : null;
            });
            return env;
        }

        [Fact]
        public void RequireRunsScriptsFromTheAddedLoader()
        {
            var asked = new List<string>();
            var scripts = new Dictionary<string, string>
            {
                ["hotfix"] = "patched = true",
                ["main"] = "local util = require 'util'\nstarted = util.twice(21)",
                ["util"] = "return { twice = function(x) return x * 2 end }",
            };
            using (var env = EnvWith(scripts, asked))
            {
                env.DoString("require 'hotfix'");
                env.DoString("require 'main'");
                env.DoString("require 'main'");

                object[] result = env.DoString("return patched, started");
                Assert.Equal(true, result[0]);
                Assert.Equal(42L, result[1]);
                Assert.Equal(new[] { "hotfix", "main", "util" }, asked);
            }
        }

        [Theory]
        [InlineData("broken", "exploded")]
        [InlineData("badsyntax", "badsyntax")]
        [InlineData("absent", "absent")]
        public void FailingRequireThrowsLuaException(string module, string expectedInMessage)
        {
            var scripts = new Dictionary<string, string>
            {
                ["broken"] = "error('exploded')",
                ["badsyntax"] = "x = = 1",
            };
            using (var env = EnvWith(scripts, new List<string>()))
            {
                var e = Assert.Throws<LuaException>(() => env.DoString("require '" + module + "'"));
                Assert.Contains(expectedInMessage, e.Message);
            }
        }
    }
}
