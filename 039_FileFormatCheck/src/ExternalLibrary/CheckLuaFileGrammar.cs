using System.IO;
using KeraLua;

namespace NcTools.ExternalLibrary
{
    /// <summary>The grammar check of the machine program's script files (Lua in the Phoenix dialect: "#Name" objects, lists from 0).</summary>
    public static class CheckLuaFileGrammar
    {
        /// <summary>
        /// Compiles the file without running it. False with the compiler's message ("file:line: reason") when the text is
        /// not valid Lua once the dialect is put as plain Lua.
        /// </summary>
        public static bool Check(string path, out string msg)
        {
            msg = string.Empty;
            string chunk = NcConfig.Phoenix.ToPlainLua(PathService.GetFileText(path, PathService.GetFileEncoding(path)));
            using (var lua = new Lua())
            {
                LuaStatus status = lua.LoadString(chunk, "@" + Path.GetFileName(path));
                if (status == LuaStatus.OK)
                    return true;
                msg = lua.ToString(-1);
                return false;
            }
        }
    }
}
