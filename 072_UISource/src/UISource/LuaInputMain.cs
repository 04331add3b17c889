/*
 * Provides one lazily created shared LuaInputMain whose InputMethod integer callers can read and
 * write.
 */
namespace UISource
{
    class LuaInputMain
    {
        public int InputMethod { get; set; }
        private static LuaInputMain instance = null;
        public static LuaInputMain Instance
        {
            get
            {
                // The first read creates it, and later reads return that same object.
                if (instance == null)
                {
                    instance = new LuaInputMain();
                }
                return instance;
            }
        }
    }
}
