using System;
using System.Windows;
using System.Windows.Media;

namespace NcTune.DialogBox
{
    /// <summary>
    /// The tuning tool's dialogs: a message with one button, and a window around a view.
    /// </summary>
    public static class Input
    {
        /// <summary>A message box with an OK button; icon is the MessageBoxImage name ("Information", "Warning" ...).</summary>
        public static CDialogResult ShowOK(string message, string caption, string ok, string icon)
        {
            MessageBoxImage image;
            if (!Enum.TryParse(icon, true, out image))
            {
                image = MessageBoxImage.None;
            }
            MessageBox.Show(message, caption, MessageBoxButton.OK, image);
            return CDialogResult.OK;
        }

        /// <summary>Shows content in a modal window titled title, owned by owner (or the active window).</summary>
        public static bool? ShowWindow(string title, object content, Window owner)
        {
            var window = new Window
            {
                Title = title,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner ?? (Application.Current != null ? Application.Current.MainWindow : null)
            };
            return window.ShowDialog();
        }

        /// <summary>The dialog that holds the element; null in the main window (a pad or docked view there has no dialog to close).</summary>
        public static Window GetDialog(Visual element)
        {
            DependencyObject node = element;
            while (node != null && !(node is Window))
            {
                node = VisualTreeHelper.GetParent(node) ?? (node as FrameworkElement)?.Parent;
            }
            return node == Application.Current?.MainWindow ? null : node as Window;
        }
    }
}

namespace NcTune
{
    /// <summary>The popup the tuning tools' run-time cell templates use for a cell's validation message (058).</summary>
    public class CommonPopup : System.Windows.Controls.Primitives.Popup
    {
    }
}
