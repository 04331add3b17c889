/*
 * Holds shared string names used by the UI code, where LeadLine and LuaName carry the same value.
 */
namespace UISource
{
    public static class Constants
    {
        public const string LeadLineLibrary = "LeadLineLibrary";
        public const string LeadLine = "LeadLine";
        public const string LuaName = "LeadLine";
    }
}
