/*
 * Shows the languages found by LanguageChoiseViewModel in a ListBox and keeps the checked language
 * in step with keyboard selection. The Languages list itself is the DataContext. On load, the item
 * that is already checked gets focus and selection; after an arrow key is released, the newly
 * selected item is marked checked.
 */
using Obledex.Phoenix.Localization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UISource
{
    /// <summary>
    /// LanguageChoise.xaml 的交互逻辑
    /// </summary>
    public partial class LanguageChoise : UserControl
    {
        public LanguageChoiseViewModel LanguageList;
        public LanguageChoise()
        {
            // In design mode the constructor returns before InitializeComponent, so LanguageList
            // stays null and the XAML content is not loaded.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            LanguageList = new LanguageChoiseViewModel();
            // The DataContext is set before InitializeComponent, so bindings see the list from the
            // start.
            this.DataContext = LanguageList.Languages;

            InitializeComponent();
        }

        /// <summary>
        /// KeyUp runs after the ListBox has already moved its selection on key down, so
        /// SelectedItem is the item just reached.
        /// </summary>
        private void ListBox_KeyUp(object sender, KeyEventArgs e)
        {
            bool result = true;

            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                case Key.Left:
                case Key.Up:
                    break;
                default:
                    result = false;
                    break;
            }

            if (result)
            {
                var container = sender as ListBox;
                var item = container.SelectedItem as LanguageEntity;
                if (item != null)
                {
                    item.IsCheck = true;
                    e.Handled = true;
                }
            }
        }

        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            var list = sender as ListBox;
            // Only the first checked entry is focused and selected; if none is checked, nothing is
            // selected.
            for(int i =0;i<this.LanguageList.Languages.Count;i++)
            {
                if (this.LanguageList.Languages[i].IsCheck)
                {
                    (list.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem).Focus();
                    list.SelectedIndex = i;
                    return;
                }
            }
            
        }
    }
}
