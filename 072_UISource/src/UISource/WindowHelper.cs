using System.Linq;
using System.Windows;

namespace UISource
{
    internal static class WindowHelper
    {
        /// <summary>The window a new dialog belongs to: the active window of the application, else its main window.</summary>
        internal static Window GetOwnerWindow()
        {
            var app = Application.Current;
            if (app == null)
                return null;
            return app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
        }
    }
}
