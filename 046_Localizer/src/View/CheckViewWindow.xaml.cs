/*
 * A WPF window that shows resource check results in a data grid bound to the shared CheckViewModel
 * singleton. On load it initializes the view model, and when InitialDone fires it rebuilds the
 * grid: a read-only Key column, then one column for each checked language, bound by index into
 * each item's ResourceStrings. When a cell edit ends, the two strings are rechecked and the row is
 * marked dirty and green, or clean and white. Closing calls SynToLocalizerView, clears the cache
 * and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Localizer.ViewModel;

namespace Localizer.View
{
    /// <summary>
    /// Interaction logic for CheckViewWindow.xaml
    /// </summary>
    public partial class CheckViewWindow : Window
    {
        private CheckViewModel viewModel = CheckViewModel.Instance;

        public CheckViewWindow()
        {
            // DataContext is set before InitializeComponent so XAML bindings resolve against the
            // view model from the start.
            this.DataContext = viewModel;

            InitializeComponent();
        }

        ~CheckViewWindow()
        {
        }

        public CheckViewWindow(object dataSource)
        {
            InitializeComponent();
        }

        #region Event Handler
        void WindowLoadedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            viewModel.Initialize();
            viewModel.InitialDone += OnInitialDoneEventHandler;
        }

        private void OnInitialDoneEventHandler()
        {
            this.DgLocalizer.Columns.Clear();
            // Integer division gives one hundredth of the usable width, so an ActualWidth of 804
            // gives 8, a Key column of 176 and language columns of 320 each.
            Int32 columnWidth = ((int)this.myGrid.ActualWidth - 4) / 100;

            List<DataGridColumn> columns = new List<DataGridColumn>();

            //Key
            DataGridTextColumn dataGridKey = new DataGridTextColumn() { Header = "Key", Width = columnWidth * 22, IsReadOnly = true, Binding = new Binding { Path = new PropertyPath("Key"), Mode = BindingMode.TwoWay } };
            this.DgLocalizer.Columns.Add(dataGridKey);

            // The position in this list is the ResourceStrings index: the base language at 0, the
            // check language at 1.
            Collection<string> languageOrder = new Collection<string>(new List<string>() { SetCheckLanguageViewModel.Instance.BaseSelectedLanguage, SetCheckLanguageViewModel.Instance.CheckSelectedLanguage });

            foreach(LanguageItem item in viewModel.LanguageItems)
            {
                if (item.IsChecked)
                {
                    // Only the base language column is read-only, and PropertyChanged pushes every
                    // keystroke into the item.
                    DataGridTextColumn dataGridLanguage = new DataGridTextColumn() { Header = item.LanguageTag, IsReadOnly = item.LanguageTag == SetCheckLanguageViewModel.Instance.BaseSelectedLanguage, Width = columnWidth * 40, Binding = new Binding { Path = new PropertyPath(string.Format("ResourceStrings[{0}]", languageOrder.IndexOf(item.LanguageTag))), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                    this.DgLocalizer.Columns.Add(dataGridLanguage);
                }
            }
        }

        private void CellEditEndingEventHandler(object sender, DataGridCellEditEndingEventArgs e)
        {
            ResourceCheckItem item = e.Row.DataContext as ResourceCheckItem;
            if (item != null)
            {
                bool isChanged = false;
                // If either string is null, isChanged stays false and the item is removed from the
                // dirty data.
                if (item.ResourceStrings[0] != null && item.ResourceStrings[1] != null)
                {
                    isChanged = viewModel.ReCheck(item.ResourceStrings[0], item.ResourceStrings[1]);
                }

                if (isChanged)
                {
                    viewModel.AddDirtyData(item);
                    // ContainerFromIndex returns null for a row without a generated container, and
                    // the colour change is then skipped.
                    var row = (DataGridRow)DgLocalizer.ItemContainerGenerator.ContainerFromIndex(e.Row.GetIndex());
                    if (row != null)
                        row.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGreen);
                }
                else
                {
                    viewModel.RemoveDirtyData(item);
                    var row = (DataGridRow)DgLocalizer.ItemContainerGenerator.ContainerFromIndex(e.Row.GetIndex());
                    if (row != null)
                        row.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                }
            }
        }


        private void WindowClosedEventHandler(object sender, EventArgs e)
        {
            viewModel.SynToLocalizerView();
            viewModel.DataCacheClear();
            
            // The view model is a singleton, so without this it would keep calling this closed
            // window's handler after the next Initialize.
            viewModel.InitialDone -= OnInitialDoneEventHandler;
        }

        #endregion

    }
}
