using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    /// <summary>The configuration sets (ConfigManagementViewModel): the list, and switch, import, export, create, rename, delete.</summary>
    public partial class ConfigManagementView : UserControl
    {
        readonly ConfigManagementViewModel viewModel = ConfigManagementViewModel.Instance;

        public ConfigManagementView()
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        void OnSwitch(object sender, RoutedEventArgs e)
        {
            var config = dgConfigs.SelectedItem as ConfigInfo;
            // With no row selected, switching does nothing.
            if (config != null)
                viewModel.SwitchConfig(config);
        }

        void OnImport(object sender, RoutedEventArgs e)
        {
            viewModel.ConfigImport();
        }

        void OnExport(object sender, RoutedEventArgs e)
        {
            viewModel.ConfigExport();
        }

        void OnCreate(object sender, RoutedEventArgs e)
        {
            viewModel.CreatConfig();
        }

        void OnRename(object sender, RoutedEventArgs e)
        {
            // Passes null when no row is selected.
            viewModel.RenameConfig(dgConfigs.SelectedItem as ConfigInfo);
        }

        void OnDelete(object sender, RoutedEventArgs e)
        {
            // All selected rows are passed at once, and the list may be empty.
            viewModel.DeleteConfig(dgConfigs.SelectedItems.Cast<ConfigInfo>().ToList());
        }
    }

    /// <summary>The configuration-sets page of the workbench.</summary>
    public class ConfigManagementViewContent : AbstractViewContentWithoutFile
    {
        object control;

        public ConfigManagementViewContent()
        {
            SetLocalizedTitle("Configuration sets");
        }

        public override object Control
        {
            // Created on first use and kept, so the page always shows the same view.
            get { return control ?? (control = new ConfigManagementView()); }
        }
    }

    /// <summary>Opens the configuration-sets page; an open one is brought to the front.</summary>
    public class ConfigManagementCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // At most one page is open: an open one is activated instead of opening another.
            var view = SD.Workbench.ViewContentCollection.OfType<ConfigManagementViewContent>().FirstOrDefault();
            if (view != null)
            {
                view.WorkbenchWindow.SelectWindow();
                return;
            }
            SD.Workbench.ShowView(new ConfigManagementViewContent());
        }
    }
}
