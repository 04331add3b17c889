// Stand-in for Obledex.Phoenix.Framework.CNC.CNCHost (controller runtime's host handle, not available): hands out
// the runtime's services (IPhoenix, IGService, ITargetService ...) registered with RuntimeAdapter.
namespace Obledex.Phoenix.Framework.CNC
{
    public class CNCHost
    {
        /// <summary>The service bound to <typeparamref name="T"/>; throws when the runtime registers none.</summary>
        public T Resolve<T>()
        {
            return RuntimeAdapter.Instance.GetRequiredService<T>();
        }
    }
}
