/*
 * Shows the folder currently selected in the shared FilePath.Instance and lets the user add a
 * folder through a folder dialog. While loaded it listens to FilePath.Instance.PropertyChanged.
 * When CurFilePathIndex changes, it looks up that path and stores it in CurFilePath, whose setter
 * also raises CurFilePathChanged. The handler is added in the constructor and again in Loaded,
 * each time removed first, and is removed in Unloaded so the shared instance stops holding the
 * control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using UtilityLib;
using Obledex.Phoenix.Localization;

namespace UISource
{
    /// <summary>
    /// FilePathComboBox.xaml 的交互逻辑
    /// </summary>
    public partial class FilePathComboBox : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registered without metadata, so there is no change callback; CurFilePathChanged fires
        /// only through the CLR setter, not when a binding or SetValue writes the property.
        /// </summary>
        public static readonly DependencyProperty CurFilePathProperty = DependencyProperty.Register("CurFilePath", typeof(string), typeof(FilePathComboBox));

        public event PropertyChangedEventHandler CurFilePathChanged;

        public FilePathComboBox()
        {
            this.InitializeComponent();
            
            // Removing before adding keeps exactly one subscription even if this runs more than
            // once for the same control.
            FilePath.Instance.PropertyChanged -= OnFilePathChanged;
            FilePath.Instance.PropertyChanged += OnFilePathChanged;
            this.Unloaded += UserControl_Unloaded;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            FilePath.Instance.PropertyChanged -= OnFilePathChanged;
        }

        void OnFilePathChanged(object soure, EventArgs e)
        {
            PropertyChangedEventArgs arg = e as PropertyChangedEventArgs;
            // Only a CurFilePathIndex change updates the display; other FilePath properties are
            // ignored.
            if (arg.PropertyName == "CurFilePathIndex")
            {
                this.CurFilePath = FilePath.Instance.FindPath(FilePath.Instance.CurFilePathIndex);
            }
        }

        public string CurFilePath
        {
            get { return (string)this.GetValue(CurFilePathProperty); }
            set
            {
                SetValue(CurFilePathProperty, value);

                // Raised on every set, including one that stores the same path again.
                if(null != CurFilePathChanged)
                {
                    CurFilePathChanged(this, new PropertyChangedEventArgs("CurFilePath"));
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog openDialog = new FolderBrowserDialog();
            openDialog.Description = Localizer.LS("PhoenixWood.UI.SelFilePath", @"请选择文件路径");
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                string path = openDialog.SelectedPath;
                // The control does not set CurFilePath here; the display changes only if
                // FilePath.Instance then raises a CurFilePathIndex change.
                FilePath.Instance.AddPath(path);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-subscribing is needed because Unloaded removed the handler; the path is then read
            // again, since changes made while unloaded were never seen.
            FilePath.Instance.PropertyChanged -= OnFilePathChanged;
            FilePath.Instance.PropertyChanged += OnFilePathChanged;
            this.CurFilePath = FilePath.Instance.FindPath(FilePath.Instance.CurFilePathIndex);
        }
    }
}
