/*
 * Hosts a board that switches between a show view and an edit view, and exposes a ShowMap
 * dependency property for the element to display. A single click handler reads the Tag of the
 * clicked element: "0" switches to edit mode, and "1" switches back to show mode. Edit mode asks
 * for a password first unless the manufacturer state is already true. A missing tag, a tag that is
 * not a string, or a string that does not parse as an integer is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Interactions.Controls;

namespace DrillShowBoard
{
    /// <summary>
    /// ShowBoard.xaml 的交互逻辑
    /// </summary>
    public partial class ShowBoard : UserControl
    {
        public ShowBoard()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ShowMapProperty =
            DependencyProperty.Register("ShowMap", typeof(FrameworkElement), typeof(ShowBoard));

        public FrameworkElement ShowMap
        {
            get { return (FrameworkElement)GetValue(ShowMapProperty); }
            set { SetValue(ShowMapProperty, value); }
        }


        /// <summary>
        /// OriginalSource is the element where the click started, which can differ from sender, so
        /// its Tag picks the action.
        /// </summary>
        private void Window_Click(object sender, RoutedEventArgs e)
        {
            //标签
            object tag = (e.OriginalSource as FrameworkElement)?.Tag;
            if (tag == null || !(tag is string))
            {
                return;
            }

            int tagNumerice;
            bool isParse = int.TryParse((string)tag, out tagNumerice);

            if (isParse)
            {
                //编辑模式
                if (tagNumerice == 0)
                {
                    // When the manufacturer state is already true, the dialog is skipped and
                    // ParameterLevel is left as it is.
                    if (Phoenix.G.Manufacturer.State == false)
                    {
                        //输入密码
                        var str = Input.Lua_ShowDialog("NcStudio", Phoenix.G.Setting.UIDir + "Pages\\DialogBox\\PasswordDialog.xaml", "Manufacturer");
                        if (str != "Yes")
                        {
                            return;
                        }
                        //设置参数等级
                        Phoenix.G.App.ParameterLevel = 1;
                    }
                    //等级隐藏按钮
                    ShowControl.Visibility = Visibility.Hidden;
                    EditControl.Visibility = Visibility.Visible;
                }
                else if (tagNumerice == 1)
                {
                    ShowControl.Visibility = Visibility.Visible;
                    EditControl.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
