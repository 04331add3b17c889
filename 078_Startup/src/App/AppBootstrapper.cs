namespace Startup
{
    /// <summary>
    /// The NcStudio bootstrapper: the base class's startup and exit as they are.
    /// </summary>
    public class AppBootstrapper : Bootstrapper
    {
    }
}
