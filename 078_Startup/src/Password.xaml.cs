/*
 * Manufacturer password prompt plus a helper that shows it from any thread. The dialog logs in the
 * Manufacturer user and reports success through DialogResult; UserRightHelper runs it on its own
 * STA thread and blocks the caller until it closes.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace Startup
{
    /// <summary>
    /// Password.xaml 的交互逻辑
    /// </summary>
    public partial class Password : Window
    {
        string DefaultValue = "ncstudio";
        string Flag = "Manufacturer";
        public Password()
        {
            InitializeComponent();
            pwdManufacturer.Focus();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            var runtime = RuntimeAdapter.Instance;
            PhoenixUser user = Authentication.Instance["Manufacturer"];
            user.LogIn(pwdManufacturer.Password);
            // Success is judged by the user's login state after LogIn; a failed attempt keeps the
            // dialog open, selects the typed text and refocuses it for another try.
            if (user.IsLogin)
            {
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(Localizer.LS("Startup.Password.InputError", "密码输入错误"));
                this.pwdManufacturer.SelectAll();
                this.pwdManufacturer.Focus();
            }
        }

        private void BtnConfirm_Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
    public static class UserRightHelper
    {
        static public bool ShowPasswordDialog()
        {
            // The event lets the caller wait for the dialog thread; result is written before Set,
            // so it is visible once WaitOne returns.
            AutoResetEvent reset = new AutoResetEvent(false);
            bool result = false;
            Thread t = new Thread(() =>
            {
                Password pwd = new Password();
                if (pwd.ShowDialog() == true)
                {
                    result = true;
                }
                reset.Set();
            });
            // WPF windows need an STA thread; ShowDialog then runs its own message loop there,
            // apart from the caller's thread.
            t.TrySetApartmentState(ApartmentState.STA);
            t.Start();
            reset.WaitOne();
            return result;
        }

    }
}
