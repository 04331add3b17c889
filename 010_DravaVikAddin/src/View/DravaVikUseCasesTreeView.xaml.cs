using System.Windows.Controls;
using DravaVik.Addin.ViewModel;

namespace DravaVik.Addin.View
{
    /// <summary>
    /// DravaVikUseCasesTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class DravaVikUseCasesTreeView : UserControl
    {
        public DravaVikUseCasesTreeView()
        {
            InitializeComponent();
            // TreeView.SelectedItem cannot be bound, so the new selection goes to the command.
            // With any other DataContext nothing runs.
            TreeViewUseCases.SelectedItemChanged += (s, e) => (DataContext as DravaVikUseCasesTreeViewModel)?.SelectedItemChangedCommand.Execute(e.NewValue);
        }
    }
}
