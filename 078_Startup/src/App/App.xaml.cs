using System.Windows;

namespace Startup
{
    /// <summary>
    /// The NcStudio application: the bootstrapper starts the runtime on startup and halts it on exit.
    /// </summary>
    public partial class App : Application
    {
        private AppBootstrapper bootstrapper;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            bootstrapper = new AppBootstrapper();
            bootstrapper.Startup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            bootstrapper?.Exit(e);
            base.OnExit(e);
        }
    }
}
