/*
 * Lets the user pick one of several SelectOption entries and returns its Value in CurrentOption.
 * The base class wraps each option in a _SelectOption whose IsCheck raises change notification,
 * and binds that list as DataContext. It marks the options whose Value equals the current one. On
 * OK, the first checked option's Value is copied out and DialogResult becomes true.
 * MonitorOptionSelectDlg adds bottom-left placement against the main window, and arrow keys there
 * mark the selected item as checked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Obledex.Phoenix.Wood.UI.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace UISource
{
    /// <summary>
    /// MonitorOptionSelect.xaml 的交互逻辑
    /// </summary>
    public class MonitorOptionSelectDlgBase : Window
    {
        /// <summary>
        /// Same order as the options passed in, and the source the XAML binds to.
        /// </summary>
        protected List<_SelectOption> selectOptions = new List<_SelectOption>();
        public MonitorOptionSelectDlgBase(List<SelectOption> options, int currentOption)
        {
            foreach (var item in options)
            {
                // Every option whose Value equals currentOption starts checked; if none match,
                // none are checked.
                _SelectOption option = new _SelectOption {IsCheck = item.Value == currentOption, SelectOption = item };
                selectOptions.Add(option);
            }
            this.DataContext = selectOptions;

            this.CurrentOption = currentOption;
        }

        public int CurrentOption { get; set; }

        /// <summary>
        /// Selects and focuses the first checked item once the list has loaded. A container not yet
        /// generated gives null, so the Focus call is skipped.
        /// </summary>
        protected void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            var listbox = sender as ListBox;
            for (int i = 0; i < selectOptions.Count; i++)
            {
                if (selectOptions[i].IsCheck)
                {
                    (listbox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem)?.Focus();
                    listbox.SelectedIndex = i;
                    break;
                }
            }
        }

        protected void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // If nothing is checked, the dialog closes without DialogResult true and CurrentOption
            // keeps its starting value.
            _SelectOption selected = selectOptions.Find(p => p.IsCheck);
            if (selected != null)
            {
                CurrentOption = selected.SelectOption.Value;
                this.DialogResult = true;
            }
            this.Close();
        }

        /// <summary>
        /// Wraps one option with a checked flag that the list binds to.
        /// </summary>
        public class _SelectOption : NotifyPropertyChangedIMPL
        {
            private bool isCheck;
            public bool IsCheck
            {
                get
                {
                    return isCheck;
                }
                set
                {
                    isCheck = value;
                    NotifyChanged(() => IsCheck);
                }
            }
            public SelectOption SelectOption { get; set; }
        }
    }

    public partial class MonitorOptionSelectDlg : MonitorOptionSelectDlgBase
    {


        public MonitorOptionSelectDlg(List<SelectOption> options, int currentOption)
            : base(options, currentOption)
        {
            // Same placement as the input dialog: main window's left edge, bottom-aligned in
            // device-independent units.
            this.Loaded += (s, ee) =>
            {
                var left = Application.Current.MainWindow.Left;
                var top = Application.Current.MainWindow.Top;
                var height = Application.Current.MainWindow.ActualHeight;
                Icon = Application.Current.MainWindow.Icon;
                var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;//获取dpi
                var dy = matrix.M22;
                this.Left = left;
                this.Top = top + (height - this.Height);
            };

            InitializeComponent();
        }

        /// <summary>
        /// After an arrow key moves the selection, the newly selected item is marked checked and
        /// the key is handled. This only sets the flag on that item; nothing here clears the
        /// others. Other keys pass through untouched.
        /// </summary>
        private void ListBox_KeyUp(object sender, KeyEventArgs e)
        {
            bool isOk = true;
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    break;
                default:
                    isOk = false;
                    break;
            }
            if (isOk)
            {
                _SelectOption option = (sender as ListBox).SelectedItem as _SelectOption;
                if (option != null)
                {
                    option.IsCheck = true;
                    e.Handled = true;
                }
            }
        }
    }
}
