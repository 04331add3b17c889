/*
 * Code-behind for the topology editor. It owns a DeviceConfigViewModel, binds it as DataContext,
 * and turns tree selection, button clicks and list double-clicks into view model calls. Saving
 * passes three gates in order: field validation errors in the tree, CheckController, then a
 * confirmation. Only after all three does Apply run and the window close. Adding an EXIO module
 * goes to the selected Controller's AddChild, and other types go to the view model. The
 * slave-address box accepts digits only.
 */
using ICSharpCode.Core;
using NcConfig.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace NcConfig
{
    /// <summary>
    /// DeviceConfig.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceConfig : System.Windows.Controls.UserControl
    {
        private readonly DeviceConfigViewModel deviceConfigViewModel;

        public DeviceConfig()
        {
            // The view model becomes the DataContext before InitializeComponent, so bindings
            // created while the XAML loads resolve against it.
            this.deviceConfigViewModel = new DeviceConfigViewModel();
            this.DataContext = this.deviceConfigViewModel;
            InitializeComponent();

            Loaded += DeviceConfig_Loaded;
        }

        private void DeviceConfig_Loaded(object sender, RoutedEventArgs e)
        {
            // Selects the first root node once the control has loaded. ContainerFromIndex returns
            // null if the container is not yet generated, and then nothing is selected.
            if (this.tree.Items.Count > 0)
            {
                var item = this.tree.ItemContainerGenerator.ContainerFromIndex(0) as System.Windows.Controls.TreeViewItem;
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void DeviceOK_Click(object sender, RoutedEventArgs e)
        {
            // Only text boxes inside the tree are inspected. A box in error whose DataContext is a
            // Controller adds that controller's object name to the message.
            List<System.Windows.Controls.TextBox> items = this.tree.FindVisualChildren<System.Windows.Controls.TextBox>();
            string errorStr;
            string infomationStr = string.Empty;
            bool dataBingingError = false;
            //数据绑定错误基站名称一定能够被框出，其他的不一定，所以这里找到所有布局上的数据绑定去判断是否是名称错误，来排除其他的问题
            foreach (System.Windows.Controls.TextBox item in items)
            {
                if (System.Windows.Controls.Validation.GetHasError(item))
                {
                    dataBingingError = true;
                    Controller controller = item.DataContext as Controller;
                    if (controller != null)
                    {
                        infomationStr += controller.ControllerObjectName + ",";
                    }
                }
            }
            // Removes the trailing separator, so "C1,C2," becomes "C1,C2".
            infomationStr = infomationStr.Trim(',');
            if (dataBingingError)
            {
                // Any binding error stops the save, even when no controller names were collected.
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topolgy.ControllerInputError"), infomationStr), "NcConfig");
                return;
            }
            //正式修改名称之前检测对象名称和描述是否有错误
            if (!this.deviceConfigViewModel.CheckController(out errorStr))
            {
                MessageBox.Show(errorStr);
                return;
            }
            //正式修改名称
            if (MessageBox.Show(ResourceService.GetString("NcConfig.Topolgy.SaveFile"), "NcConfig", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Apply runs only after both checks pass and the user picks OK; Cancel returns
                // without applying.
                this.deviceConfigViewModel.Apply();
                Window.GetWindow(this).Close();
            }
        }

        /// <summary>
        /// 删除控制器
        /// </summary>
        private void RemoveController_Click(object sender, RoutedEventArgs e)
        {
            // Tree selections that are links rather than Controllers are ignored by this handler
            // and by the two move handlers.
            Controller controller = this.tree.SelectedItem as Controller;
            if (controller == null) return;

            this.deviceConfigViewModel.RemoveController(controller);
        }

        /// <summary>
        /// 向上移动控制器
        /// </summary>
        private void UpMoveController_Click(object sender, RoutedEventArgs e)
        {
            Controller controller = this.tree.SelectedItem as Controller;
            if (controller == null) return;

            this.deviceConfigViewModel.MoveController(controller, true);
        }

        /// <summary>
        /// 向下移动控制器
        /// </summary>
        private void DownMoveController_Click(object sender, RoutedEventArgs e)
        {
            Controller controller = this.tree.SelectedItem as Controller;
            if (controller == null) return;

            this.deviceConfigViewModel.MoveController(controller, false);
        }

        /// <summary>
        /// 添加控制器
        /// </summary>
        private void AddController_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListBoxItem item;
            var p = sender as System.Windows.Controls.ListBoxItem;
            if (p != null)
            {
                item = p;
            }
            else
            {
                return;
            }

            KeyValuePair<string, ControllerInfo> value;

            // Catalogue list items are KeyValuePair<string, ControllerInfo>; any other content is
            // ignored.
            if (item.Content is KeyValuePair<string, ControllerInfo>)
            {
                value = (KeyValuePair<string, ControllerInfo>)item.Content;
                ControllerInfo controller = value.Value;
                // An EXIO module can go only under a selected CONTROLLER whose name is in
                // ExioOwner. AddChild then repeats these checks and adds the limit on the number
                // of children.
                if (controller.Category == ControllerCategory.EXIO)
                {
                    Controller dest = this.deviceConfigViewModel.SelectedItem as Controller;
                    if (dest != null && dest.Category == ControllerCategory.CONTROLLER
                        && DeviceConfigViewModel.ExioOwner.Contains(dest.ControllerName))
                    {
                        dest.AddChild(controller);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.Controller.ExioOnlyInController"), DeviceConfigViewModel.ExioOwnerController), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    // Other controller types are added by name through the view model.
                    this.deviceConfigViewModel.AddController(controller.Name);
                }
            }
        }

        /// <summary>
        /// 替换控制器
        /// </summary>
        private void Replace_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListBoxItem item;
            var p = sender as System.Windows.Controls.ListBoxItem;
            if (p != null)
            {
                item = p;
            }
            else
            {
                return;
            }

            KeyValuePair<string, ControllerInfo> value;

            if (item.Content is KeyValuePair<string, ControllerInfo>)
            {
                value = (KeyValuePair<string, ControllerInfo>)item.Content;
                ControllerInfo controller = value.Value;
                // Replacement needs a Controller selected in the tree; the new type is passed by
                // name.
                Controller dest = this.tree.SelectedItem as Controller;
                if (dest == null) return;
                this.deviceConfigViewModel.ReplaceController(dest, controller.Name);
            }
        }

        /// <summary>
        /// Keeps the view model's SelectedItem in step with the tree for Controllers and link
        /// entries. Any other selection, including null, leaves the previous value in place.
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var selectedConfig = this.tree.SelectedItem as Controller;
            if(selectedConfig != null)
            {
                this.deviceConfigViewModel.SelectedItem = selectedConfig;
            }
            else if (this.tree.SelectedItem is KeyValuePair<BusLink, Link>)
            {
                KeyValuePair<BusLink, Link> link = (KeyValuePair<BusLink, Link>)this.tree.SelectedItem;
                this.deviceConfigViewModel.SelectedItem = link;
            }
        }

        #region 站点数字化设置，只能输入3位整数

        private void tbSlaveAddr_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed input that contains any non-digit character.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void tbSlaveAddr_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var tb = sender as System.Windows.Controls.TextBox;
            if (tb != null)
            {
                // Text that did not come through typing is cleaned after the event, via the
                // dispatcher, so Text is not rewritten inside its own TextChanged handler. The
                // caret then moves to the end. For example, "1a2" becomes "12".
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string text = tb.Text;
                    text = Regex.Replace(text, "[^0-9]+", string.Empty);
                    tb.Text = text;
                    e.Handled = true;
                    tb.SelectionStart = tb.Text.Length;
                }));
            }
        }
        #endregion 站点数字化设置
    }
}
