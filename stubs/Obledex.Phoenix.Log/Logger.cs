// Stand-in for Obledex.Phoenix.Log.Logger (the runtime's developer logger, not available): writes through the
// log service stand-in (Obledex.Phoenix.LogService.Log). No class named Log lives here (callers import both namespaces).
namespace Obledex.Phoenix.Log
{
    public static class Logger
    {
        public const string Info = "Inner";
        public const string Warning = "Warning";
        public const string Error = "Error";

        /// <summary>Writes <paramref name="text"/> at <paramref name="level"/> (Info by default).</summary>
        public static void Log(string text, string level = Info)
        {
            Obledex.Phoenix.LogService.Log.Write(level, text);
        }
    }
}
