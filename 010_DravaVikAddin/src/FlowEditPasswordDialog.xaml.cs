/*
 * Shows a modal password prompt and returns the typed password in a successful FuncResult, or a
 * failed result with null when the dialog is not confirmed. The confirm and cancel handlers set
 * DialogResult, which is what ShowDialog hands back to the static method. The change handlers copy
 * typed text into the attached Password value and the Tag of the PasswordBox, whether it was typed
 * in the box itself or in a TextBox inside its template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaVik.Addin
{
    /// <summary>
    /// Interaction logic for FlowEditPasswordDialog.xaml
    /// </summary>
    public partial class FlowEditPasswordDialog : Window
    {
        /// <summary>
        /// パスワード入力のダイアログを表示する静的メソッド
        /// </summary>
        public static FuncResult<string> ShowFlowEditPasswordDialog()
        {
            var dlg = new FlowEditPasswordDialog();
            // ShowDialog returns a nullable bool, so a null result counts as a cancel.
            bool retValue = dlg.ShowDialog() ?? false;
            if (retValue)
            {
                // The password is read from pBox after the dialog has closed.
                return new FuncResult<string>(true, dlg.InputPassword);
            }
            return new FuncResult<string>(false, null);
        }

        /// <summary>
        /// 入力されたパスワード文字列
        /// </summary>
        public string InputPassword { get { return pBox.Password; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FlowEditPasswordDialog()
        {
            InitializeComponent();
            // Takes the icon from the application's main window.
            Icon = Application.Current.MainWindow.Icon;
        }

        /// <summary>
        /// 確定クリック時
        /// </summary>
        private void Button_Click_Confirm(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// キャンセルクリック時
        /// </summary>
        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// ウィンドウがアクティブになった際にパスワードボックスにフォーカスを合わせる
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Focus goes back to the box each time the window becomes active.
            pBox.Focus();
        }

        /// <summary>
        /// パスワード表示切り替え中のPasswordBox要素のPassword変更通知
        /// パスワード変更時にテキストボックスに入力されたパスワードを反映するために使用
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                PasswordBoxAttached.SetPassword(passwordBox, passwordBox.Password);
                passwordBox.Tag = passwordBox.Password;
            }
        }

        /// <summary>
        /// パスワード表示切り替え中のTextBox要素のPassword変更通知
        /// テキストボックスに入力内容があればPasswordBox要素に反映
        /// </summary>
        private void PasswordTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // The TextBox sits in the PasswordBox's template, so TemplatedParent is the box
                // that receives the text.
                if (textBox.TemplatedParent is PasswordBox passwordBox)
                {
                    PasswordBoxAttached.SetPassword(passwordBox, textBox.Text);
                    passwordBox.Tag = passwordBox.Password;
                }
            }
        }
    }
}
