// Stand-in for Obledex.Phoenix.Framework.SyncHelper (controller runtime, not available): runs work while holding a lock.
using System;
using System.Threading;

namespace Obledex.Phoenix.Framework
{
    public static class SyncHelper
    {
        /// <summary>Runs <paramref name="work"/> while holding the monitor of <paramref name="sync"/>, so works on one object never overlap.</summary>
        public static void WorkSync(object sync, Action work)
        {
            Monitor.Enter(sync);
            try
            {
                work();
            }
            finally
            {
                Monitor.Exit(sync);
            }
        }
    }
}
