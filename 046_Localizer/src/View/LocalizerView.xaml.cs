using System.Windows;
using Localizer.ViewModel;

namespace Localizer.View
{
    /// <summary>The Localizer's main window: the local languages in one grid. The window shown last is Instance.</summary>
    public partial class LocalizerView : Window
    {
        public static LocalizerView Instance { get; private set; }

        public LocalizerView()
        {
            // Each new window replaces Instance. An earlier window stays open but is no longer
            // Instance.
            Instance = this;
            DataContext = LocalizerViewModel.Instance;
            InitializeComponent();
            LocalizerViewModel.Instance.Load();
        }

        void SaveClick(object sender, RoutedEventArgs e)
        {
            // Commits the cell still being edited, so its value reaches the view model before
            // Save.
            DgLocalizer.CommitEdit();
            LocalizerViewModel.Instance.Save();
        }

        void CheckClick(object sender, RoutedEventArgs e)
        {
            DgLocalizer.CommitEdit();
            // Edits go to the model first, so the check window sees what the grid shows.
            if (LocalizerViewModel.Instance.IsDirty)
                LocalizerViewModel.Instance.SynToModel();
            new CheckViewWindow { Owner = this, Width = 850, Height = 500 }.ShowDialog();
        }
    }
}
