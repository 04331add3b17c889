// Stand-in for WPF's PresentationFramework at test time under Mono: Application and Window without a screen.
using System.Windows.Controls;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Current is null until an Application is made (as in WPF, where the host makes it; a test makes one to stand for
    /// the host); a second one in the same AppDomain throws, as in WPF.
    /// </summary>
    public class Application : DispatcherObject
    {
        static readonly object sync = new object();
        static Application current;

        public Application()
        {
            lock (sync)
            {
                if (current != null)
                    throw new InvalidOperationException("Cannot create more than one System.Windows.Application instance in the same AppDomain.");
                current = this;
            }
        }

        public static Application Current
        {
            get { lock (sync) return current; }
        }

        public Window MainWindow { get; set; }
    }

    public class Window : ContentControl
    {
        public string Title { get; set; }

        public Window Owner { get; set; }
    }
}
