/*
 * Shows a modal MessageBoxWindow with a caption, text, optional image and up to three labeled
 * buttons, and returns which button closed it. Buttons given empty text are collapsed, so the
 * caller decides how many appear. The window's own hotkey setup later reads the texts set here.
 * Once the window has loaded, its height is fitted to the message text.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Packup.Library {
    public class SetupMessageBox {

        public string? Caption { get; internal set; }

        public string? MessageBoxText { get; internal set; }

        public string? Button1Text { get; internal set; }

        public string? Button2Text { get; internal set; }

        public string? Button3Text{ get; internal set; }

        public SetupMessageBox() {
        }

        /// <summary>
        /// Blocks in ShowDialog until the window closes; the result is Close unless one of the
        /// shown buttons was clicked.
        /// </summary>
        public SetupMessageBoxButton Show(string messageBoxText, string caption, Bitmap? image , string button1Text="", string button2Text="", string button3Text="") {
            SetupMessageBoxButton result = SetupMessageBoxButton.Close;
            MessageBoxWindow messageBoxWindow = new MessageBoxWindow();
            
            if (image != null) {
                // The Bitmap is turned into a WPF image source through a GDI handle, and the
                // message area's maximum width shrinks by the image width.
                var messageTypeIconSource = Imaging.CreateBitmapSourceFromHBitmap(image.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                messageBoxWindow.MessageTypeIcon.Source = messageTypeIconSource;
                messageBoxWindow.MessageTypeIcon.Width = messageTypeIconSource.Width;
                messageBoxWindow.MessageTypeIcon.Height = messageTypeIconSource.Height;
                messageBoxWindow.MessageContent.MaxWidth = messageBoxWindow.MessageContent.MaxWidth - messageTypeIconSource.Width;
            }
            messageBoxWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            messageBoxWindow.MessageTypeIcon = null;
            messageBoxWindow.MessageContent.Text = messageBoxText;
            messageBoxWindow.Title = caption;
            messageBoxWindow.Loaded += Window_Loaded;

            // Empty text collapses the button; e.g. Show(text, caption, null, "Yes (Y)", "No (N)")
            // shows two buttons with hotkeys Y and N.
            if(!string.IsNullOrEmpty(button1Text)) {
                messageBoxWindow.Button1.Content = button1Text;
            } else {
                messageBoxWindow.Button1.Visibility = Visibility.Collapsed;

            }
            if (!string.IsNullOrEmpty(button2Text)) {
                messageBoxWindow.Button2.Content = button2Text;
            } else {
                messageBoxWindow.Button2.Visibility = Visibility.Collapsed;
            }
            if (!string.IsNullOrEmpty(button3Text)) {
                messageBoxWindow.Button3.Content = button3Text;
            } else {
                messageBoxWindow.Button3.Visibility = Visibility.Collapsed;
            }
            messageBoxWindow.ShowDialog();
            result = messageBoxWindow.Result;
            return result;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            if(sender is MessageBoxWindow window) {
                // Adds the message's extent height to a fixed 130, so a message 40 units tall
                // gives a window height of 170.
                window.Height = 130 + window.MessageContent.ExtentHeight;
            }

        }
    }
}
