// Stand-in for WPF's PresentationFramework at test time under Mono: Application and Window without a screen.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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

        public ShutdownMode ShutdownMode { get; set; }

        /// <summary>The windows made while the application runs: a window joins when it is made and leaves when it is closed.</summary>
        public WindowCollection Windows { get; } = new WindowCollection();

        /// <summary>Set by a test to build what a view's XAML holds, as the XAML reader would: its content, and its
        /// named elements and handlers through the view's IComponentConnector. Null: nothing is built.</summary>
        public static Action<object, Uri> ComponentLoader;

        /// <summary>A view's InitializeComponent: with no screen its XAML builds nothing (the named elements stay null), unless a test's ComponentLoader builds it.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            ComponentLoader?.Invoke(component, resourceLocator);
        }

        /// <summary>Set by a test to stand for the user while the application runs. Null: the user closes the main window at once.</summary>
        public static Action User;

        /// <summary>Runs until the main window is closed: by the user, who closes it when done if still open.</summary>
        public int Run()
        {
            User?.Invoke();
            if (Windows.Cast<Window>().Any(w => ReferenceEquals(w, MainWindow)))
                MainWindow.Close();
            return 0;
        }
    }

    public enum ShutdownMode
    {
        OnLastWindowClose = 0,
        OnMainWindowClose = 1,
        OnExplicitShutdown = 2,
    }

    public enum WindowStartupLocation
    {
        Manual = 0,
        CenterScreen = 1,
        CenterOwner = 2,
    }

    /// <summary>The application's windows, in the order they were made.</summary>
    public sealed class WindowCollection : IEnumerable
    {
        internal readonly List<Window> Items = new List<Window>();

        public IEnumerator GetEnumerator()
        {
            lock (Items)
                return Items.ToArray().GetEnumerator();
        }
    }

    public class Window : ContentControl
    {
        public Window()
        {
            var windows = Application.Current?.Windows.Items;
            if (windows != null)
                lock (windows)
                    windows.Add(this);
        }

        public string Title { get; set; }

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event CancelEventHandler Closing;

        public Window Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        /// <summary>No screen to draw it on: the window is only activated.</summary>
        public void Show()
        {
            Activate();
        }

        /// <summary>No screen to bring it to the front of: Activated is raised, and the window is the active one (true).</summary>
        public bool Activate()
        {
            Activated?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>No screen and no user: the dialog is closed as soon as it is shown, as by its close button (false).</summary>
        public bool? ShowDialog()
        {
            Close();
            return false;
        }

        /// <summary>Nothing is open on a screen to close: Closing is raised and, unless a handler cancels, the window leaves the application's windows.</summary>
        public void Close()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            var windows = Application.Current?.Windows.Items;
            if (!e.Cancel && windows != null)
                lock (windows)
                    windows.RemoveAll(w => ReferenceEquals(w, this));
        }
    }
}
