/*
 * Code-behind for a WPF message box window modelled on the standard MessageBox. Constructors fill
 * in the title, text, icon and visible buttons, and the chosen answer is left in Result before the
 * window closes. Button clicks and the Enter and Escape keys set Result directly on the UI thread.
 * The Ex methods let code on other threads, such as a timer, change the text, set Result or close
 * the window by marshalling the change through the window's Dispatcher. Button captions are set
 * through properties that pass the text through TryAddKeyboardAccellerator.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Drawing;

namespace UISource
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for CustomMessageBoxWindowEx.xaml
    /// </summary>
    internal partial class CustomMessageBoxWindowEx : Window
    {
        // 用于修改消息文本的方法
        internal void MessageChangeEx(string text) {
            // Invoke runs the change synchronously on the window's UI thread, so the caller waits
            // until it is applied. WPF controls can only be touched from the thread that created
            // them, so a direct call from a timer thread would throw.
            this.Dispatcher.Invoke(new Action(() =>
            {
                TextBlock_Message.Text = text;
            }));
        }
        // 用于关闭对话框的方法
        internal void CloseEx() {
            // Closing on the UI thread ends the ShowDialog call that opened the window.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
            }));
        }
        // 用于返回弹框结果
        internal void ResultChangeEx(MessageBoxResult result) {
            // Goes through the dispatcher like the other Ex methods, so the write happens on the
            // UI thread before a following CloseEx is processed.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Result = result;
            }));
        }

        internal string Caption
        {
            get { return this.Title; }
            set { this.Title = value; }
        }

        internal string Message
        {
            // Reads the text block directly, so after MessageChangeEx it returns the changed text,
            // not the constructor's text.
            get { return this.TextBlock_Message.Text; }
            set { this.TextBlock_Message.Text = value; }
        }

        /// <summary>
        /// The caption getters return Content as a string. The setters pass the text through
        /// TryAddKeyboardAccellerator, which throws on null.
        /// </summary>
        internal string OkButtonText
        {
            get { return this.Button_OK.Content.ToString(); }
            set { Button_OK.Content = value.TryAddKeyboardAccellerator(); }
        }

        internal string CancelButtonText
        {
            get { return this.Button_Cancel.Content.ToString(); }
            set { Button_Cancel.Content = value.TryAddKeyboardAccellerator(); }
        }

        internal string YesButtonText
        {
            get { return this.Button_Yes.Content.ToString(); }
            set { Button_Yes.Content = value.TryAddKeyboardAccellerator(); }
        }

        internal string NoButtonText
        {
            get { return this.Button_No.Content.ToString(); }
            set { Button_No.Content = value.TryAddKeyboardAccellerator(); }
        }

        /// <summary>
        /// Defaults to None until a button, a key handler or ResultChangeEx sets it, so closing
        /// through the title bar leaves None.
        /// </summary>
        public MessageBoxResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// Each constructor must call InitializeComponent first so the named controls exist; the
        /// window icon is copied from the application's main window, which therefore must exist.
        /// </summary>
        internal CustomMessageBoxWindowEx(string message)
        {
            InitializeComponent();
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.Message = message;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindowEx(string message, string caption)
        {
            InitializeComponent();
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindowEx(string message, string caption, MessageBoxButton button)
        {
            InitializeComponent();
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            DisplayButtons(button);
        }

        /// <summary>
        /// Only this overload and the four-argument one show an icon; the others collapse the
        /// image.
        /// </summary>
        internal CustomMessageBoxWindowEx(string message, string caption, MessageBoxImage image)
        {
            InitializeComponent();
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.Message = message;
            this.Caption = caption;
            DisplayImage(image);
            DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindowEx(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            InitializeComponent();
            this.Icon = System.Windows.Application.Current.MainWindow.Icon;
            this.Message = message;
            this.Caption = caption;
            // The image is collapsed first, and DisplayImage then shows it again unless the icon
            // is None.
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            DisplayButtons(button);
            DisplayImage(image);
        }

        private void DisplayButtons(MessageBoxButton button)
        {
            // A value outside these four cases leaves the button visibilities as the XAML defines
            // them.
            switch (button)
            {
                case MessageBoxButton.OK:
                    Button_OK.Visibility = System.Windows.Visibility.Visible;
                    Button_OK.Focus();
                    Button_Yes.Visibility = System.Windows.Visibility.Collapsed;
                    Button_No.Visibility = System.Windows.Visibility.Collapsed;
                    Button_Cancel.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case MessageBoxButton.OKCancel:
                    Button_OK.Visibility = System.Windows.Visibility.Visible;
                    Button_OK.Focus();
                    Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                    Button_Yes.Visibility = System.Windows.Visibility.Collapsed;
                    Button_No.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNo:
                    Button_Yes.Visibility = System.Windows.Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = System.Windows.Visibility.Visible;
                    // No becomes the cancel button only in this layout; the other layouts leave
                    // IsCancel as the XAML sets it.
                    Button_No.IsCancel = true;
                    Button_OK.Visibility = System.Windows.Visibility.Collapsed;
                    Button_Cancel.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                // This layout collapses only OK and gives Yes the initial focus.
                case MessageBoxButton.YesNoCancel:
                    Button_Yes.Visibility = System.Windows.Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = System.Windows.Visibility.Visible;
                    Button_Cancel.Visibility = System.Windows.Visibility.Visible;
                    Button_OK.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }

        private void DisplayImage(MessageBoxImage image)
        {
            // None hides the image and leaves its Source unchanged.
            if (image == MessageBoxImage.None)
            {
                this.Image_MessageBox.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            System.Drawing.Icon systemIcon;
            // The enum's aliases share values, so Stop and Error land on Hand, Warning on
            // Exclamation and Information on Asterisk; any other value falls back to the
            // information icon.
            switch (image)
            {
                case MessageBoxImage.Exclamation:
                    systemIcon = SystemIcons.Exclamation;
                    break;
                case MessageBoxImage.Hand:
                    systemIcon = SystemIcons.Hand;
                    break;
                case MessageBoxImage.Asterisk:
                    systemIcon = SystemIcons.Information;
                    break;
                case MessageBoxImage.Question:
                    systemIcon = SystemIcons.Question;
                    break;
                default:
                    systemIcon = SystemIcons.Information;
                    break;
            }
            // The GDI icon is converted into a WPF image source through the Util extension.
            this.Image_MessageBox.Source = systemIcon.ToImageSource();
            this.Image_MessageBox.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Each click handler stores its answer and then closes the window, which returns control
        /// to the ShowDialog caller.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Escape, including when it arrives as a system key, always yields Cancel, even in the
            // Yes/No layout that has no Cancel button, so callers of ShowYesNoTimer can receive
            // "Cancel".
            if (e.Key == Key.Escape || e.SystemKey == Key.Escape)
            {
                this.Result = MessageBoxResult.Cancel;
                this.Close();
                e.Handled = true;
            }
            // Key.Enter and Key.Return are the same enum value. The answer comes from whichever
            // visible button holds focus, checked in the order OK, Yes, No, Cancel, and with no
            // focused button the key is left unhandled.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                if (Button_OK.Visibility == System.Windows.Visibility.Visible && Button_OK.IsFocused == true)
                {
                    this.Result = MessageBoxResult.OK;
                    this.Close();
                    e.Handled = true;
                }
                else if (Button_Yes.Visibility == System.Windows.Visibility.Visible && Button_Yes.IsFocused == true)
                {
                    this.Result = MessageBoxResult.Yes;
                    this.Close();
                    e.Handled = true;
                }
                else if (Button_No.Visibility == System.Windows.Visibility.Visible && Button_No.IsFocused == true)
                {
                    this.Result = MessageBoxResult.No;
                    this.Close();
                    e.Handled = true;
                }
                else if (Button_Cancel.Visibility == System.Windows.Visibility.Visible && Button_Cancel.IsFocused == true)
                {
                    this.Result = MessageBoxResult.Cancel;
                    this.Close();
                    e.Handled = true;
                }
            }
        }
    }
}
