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

        /// <summary>Set by a test to build what a view's XAML holds, as the XAML reader would: its content, and its
        /// named elements and handlers through the view's IComponentConnector. Null: nothing is built.</summary>
        public static Action<object, Uri> ComponentLoader;

        /// <summary>A view's InitializeComponent: with no screen its XAML builds nothing (the named elements stay null), unless a test's ComponentLoader builds it.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            ComponentLoader?.Invoke(component, resourceLocator);
        }
    }

    public enum WindowStartupLocation
    {
        Manual = 0,
        CenterScreen = 1,
        CenterOwner = 2,
    }

    public class Window : ContentControl
    {
        public string Title { get; set; }

        public Window Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        /// <summary>No screen and no user: the dialog is closed as soon as it is shown, as by its close button (false).</summary>
        public bool? ShowDialog()
        {
            Close();
            return false;
        }

        /// <summary>Nothing is open on a screen to close.</summary>
        public void Close()
        {
        }
    }
}
