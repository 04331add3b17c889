/*
 * Sets up a WPF page that serves as a diagnostic console: it fills in its ID, tab order, icon and
 * localized labels, then binds to a view model built with the page itself. The page's handlers
 * pass each user action to that view model: deleting the selected pins from a context menu,
 * switching the input box between single-line and multiline, and running the entered command. Once
 * loaded, the page focuses the input box. Dispose detaches the Loaded handler only once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Diagnosis.Model;
using Diagnosis.ViewModel;
using Obledex.Phoenix.Localization;

namespace Diagnosis
{
    public partial class DiagnosticConsole : BasePage, IDisposable
    {
        /// <summary>
        /// Created in the constructor with this page passed in; every action below goes through it.
        /// </summary>
        private DConsoleViewModelEx dConsoleViewModel;
        #region 资源释放处理
        /// <summary>
        /// Set after the first call, so later Dispose calls do nothing.
        /// </summary>
        private bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Loaded -= DiagnosticConsoleLoaded;
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Has to run after InitializeComponent, because it sets content on the named controls
        /// multiline, ok, PathName and PathValue.
        /// </summary>
        public override void SetPageInfo()
        {
            ID = "Diagnosis.DiagnosticConsole";
            InsertBefore = "Diagnosis.DiagnosticTools"; //插在Diagnosis.DiagnosticTools前
            InsertAfter = "Diagnosis.SystemExamination";  //插在Diagnosis.SystemExamination后
            var imageUri = "pack://application:,,,/Diagnosis;component/Images/health/ico_SysRepair.png";
            Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute));
            Title = Localizer.LS("Diagnosis.ConsoleTabTitle", "寻址");              //页面标题
            // The page provides its own content.
            PageContent = this;
            multiline.Content = Localizer.LS("Diagnosis.Consolemultiline", "启用多行");             //复选框内容
            ok.Content = Localizer.LS("Diagnosis.ConsoleClickOk", "执行");                          //确定按钮
            PathName.Header = Localizer.LS("Diagnosis.ConsolePathName", "寻址路径");                //寻址路径
            PathValue.Header = Localizer.LS("Diagnosis.ConsolePathValue", "值");                   //值

        }

        public DiagnosticConsole()
        {
            InitializeComponent();
            // Placed after InitializeComponent so that the named controls used by SetPageInfo
            // already exist.
            SetPageInfo();
            dConsoleViewModel = new DConsoleViewModelEx(this);
            DataContext = dConsoleViewModel;
            //设置上下文菜单
            var cm = new System.Windows.Controls.ContextMenu();
            var miDelete = new System.Windows.Controls.MenuItem() { Header = Localizer.LS("Diagnosis.ConsoleDelete", "删除") };
            miDelete.Click += (s, e) => DeletePins();
            cm.Items.Add(miDelete);
            PinDatas.ContextMenu = cm;
            Loaded += DiagnosticConsoleLoaded;

        }
        /// <summary>
        /// Puts the caret in the input box so the user can type at once.
        /// </summary>
        private void DiagnosticConsoleLoaded(object sender, RoutedEventArgs e)
        {
            input.TextBox.Focus();
        }
        private void DeletePins()
        {
            var selectedPins = PinDatas.SelectedItems;
            // With nothing selected, a prompt goes to the output box and no delete request reaches
            // the view model.
            if (selectedPins.Count == 0)
            {
                output.AppendText(Localizer.LS("Diagnosis.ConsoleChoseToDelete", "\r 请选择要删除的条目"));
                return;
            }
            var delPins = new List<PinData>();
            // Selected entries that are not PinData are skipped without notice.
            foreach (var item in selectedPins)
            {
                if (item is PinData data)
                    delPins.Add(data);
            }
            dConsoleViewModel.DeletePins(delPins);
        }

        private void multiline_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a null state takes the else branch, like unchecked.
            if (multiline.IsChecked == true)
            {
                dConsoleViewModel.DeleteKeys();
                // Multiline mode wraps text, accepts Enter as a new line and aligns the text to
                // the top.
                input.TextBox.TextWrapping = System.Windows.TextWrapping.Wrap;
                input.TextBox.AcceptsReturn = true;
                input.TextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;

            }
            else
            {
                // Switching back restores the view model's keys and centers the text vertically.
                dConsoleViewModel.AddKeys();
                input.TextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            }

        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            dConsoleViewModel.DoDiagonst();
        }
    }
}
