/*
 * An internal CLua subtype that is built with no arguments and adds nothing.
 */
using LuaNet;

namespace Eng2Nc
{
    internal class CLuaProxy : CLua
    {
        public CLuaProxy() { }
    }
}
