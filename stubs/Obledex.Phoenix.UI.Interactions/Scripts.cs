// Stand-in for Obledex.Phoenix.UI.Interactions.Scripts (the runtime's UI script state, not available): the UI's Lua
// state is the runtime's main Lua state.
namespace Obledex.Phoenix.UI.Interactions
{
    public static class Scripts
    {
        public static LuaNet.NLua Lua
        {
            get { return Obledex.Phoenix.Framework.Runtime.Instance.MainLua; }
        }
    }
}
