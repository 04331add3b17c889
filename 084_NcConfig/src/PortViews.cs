using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    /// <summary>The controller whose bit ports the port page shows (set by a double click on a topology node).</summary>
    public class PortConfigViewModel : ObservableObject
    {
        /// <summary>
        /// One lazily created instance is shared by every PortConfig and by the code that sets
        /// CurrentController, so a controller chosen anywhere shows on all port pages.
        /// </summary>
        static readonly Lazy<PortConfigViewModel> instance = new Lazy<PortConfigViewModel>(() => new PortConfigViewModel());
        Controller currentController;

        public static PortConfigViewModel Instance
        {
            get { return instance.Value; }
        }

        public Controller CurrentController
        {
            get { return currentController; }
            set
            {
                // Setting the same controller again raises no PropertyChanged, so the grid's
                // ItemsSource is not re-bound for nothing.
                if (currentController == value)
                    return;
                currentController = value;
                RaisePropertyChanged(() => CurrentController);
            }
        }
    }

    /// <summary>The port page: the current controller's bit ports (polarity, filter, interval, mappings, protection).</summary>
    public class PortConfig : UserControl
    {
        public PortConfig()
        {
            DataContext = PortConfigViewModel.Instance;
            var grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false };
            grid.Columns.Add(new DataGridTextColumn { Header = "Port", Binding = new Binding("Name"), IsReadOnly = true });
            // PropertyChanged makes a check box click reach the port at once rather than only when
            // the row edit is committed.
            grid.Columns.Add(new DataGridCheckBoxColumn { Header = "Polarity", Binding = new Binding("Polarity") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
            grid.Columns.Add(new DataGridCheckBoxColumn { Header = "Filter", Binding = new Binding("FilterEnable") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
            grid.Columns.Add(new DataGridTextColumn { Header = "Interval", Binding = new Binding("FilterInterval") });
            grid.Columns.Add(new DataGridTextColumn { Header = "Mapping", Binding = new Binding("MappingPath"), IsReadOnly = true });
            grid.Columns.Add(new DataGridTextColumn { Header = "Protection", Binding = new Binding("ProtectionType"), IsReadOnly = true });
            // The path runs through CurrentController: while it is null the grid is simply empty,
            // and each change of controller re-evaluates Ports.
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("CurrentController.Ports"));
            Content = grid;
        }
    }

    /// <summary>The mapping page (logic address, physical address, type, description of every mapping).</summary>
    public class PortMappingViewContent : AbstractViewContentWithoutFile
    {
        DataGrid grid;

        public PortMappingViewContent()
        {
            SetLocalizedTitle("${res:NcConfig.Topology.PortMapping}");
            // The view model's modified flag is the only source of the tab's dirty mark; this
            // passes each change on to the workbench.
            PortMappingViewModel.Instance.IsModifiedChanged += (s, e) => RaiseIsDirtyChanged();
        }

        public override object Control
        {
            get
            {
                // The grid is built once on first request; later calls return the same control and
                // the same ItemsSource.
                if (grid == null)
                {
                    grid = new DataGrid { AutoGenerateColumns = false, ItemsSource = PortMappingViewModel.Instance.PortMappingsView };
                    grid.Columns.Add(new DataGridTextColumn { Header = "Logic", Binding = new Binding("LogicAddress") });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Physical", Binding = new Binding("PhysicalAddress") });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Type", Binding = new Binding("PortType"), IsReadOnly = true });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Description", Binding = new Binding("Desc") });
                }
                return grid;
            }
        }

        public override bool IsDirty
        {
            get { return PortMappingViewModel.Instance.IsModified; }
        }

        public override void Save()
        {
            PortMappingViewModel.Instance.Save();
            // After saving, the workbench must re-read IsDirty, which now comes from the saved
            // view model.
            RaiseIsDirtyChanged();
        }
    }

    /// <summary>Whether the protection page is in the middle of an edit (the page sets the check).</summary>
    public static class PortProtectionEx
    {
        /// <summary>
        /// Answers false until the protection page's Control has been built, so callers may ask
        /// before the page exists.
        /// </summary>
        public static Func<bool> CheckPortProtectionInEdit = () => false;
    }

    /// <summary>The port protection page (type, output, follow input of every protectable output).</summary>
    public class PortProtectionViewContent : AbstractViewContentWithoutFile
    {
        DataGrid grid;

        public PortProtectionViewContent()
        {
            SetLocalizedTitle("${res:NcConfig.Topology.PortProtection}");
            PortProtectionViewModelEx.Instance.IsModifiedChanged += (s, e) => RaiseIsDirtyChanged();
        }

        public override object Control
        {
            get
            {
                if (grid == null)
                {
                    grid = new DataGrid { AutoGenerateColumns = false, ItemsSource = PortProtectionViewModelEx.Instance.ProtectablePorts };
                    grid.Columns.Add(new DataGridCheckBoxColumn { Header = "Enable", Binding = new Binding("IsEnable") });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Output", Binding = new Binding("Path") });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Type", Binding = new Binding("Type") { Converter = new ProtectionTypeConverter() } , IsReadOnly = true });
                    grid.Columns.Add(new DataGridTextColumn { Header = "Follow", Binding = new Binding("FollowPath") });
                    // All must hold: keyboard focus inside the grid, a valid current cell, a
                    // selection, and an item being edited or added.
                    PortProtectionEx.CheckPortProtectionInEdit = () => grid.IsKeyboardFocusWithin && grid.CurrentCell.IsValid && grid.SelectedCells.Count > 0 && IsEditing();
                }
                return grid;
            }
        }

        bool IsEditing()
        {
            // DataGrid.Items is an ItemCollection, which implements IEditableCollectionView, so
            // this cast does not fail.
            var editable = (System.ComponentModel.IEditableCollectionView)grid.Items;
            return editable.IsEditingItem || editable.IsAddingNew;
        }

        public override bool IsDirty
        {
            get { return PortProtectionViewModelEx.Instance.IsModified; }
        }

        public override void Save()
        {
            PortProtectionViewModelEx.Instance.Save();
            RaiseIsDirtyChanged();
        }
    }

    /// <summary>A protection type as the user reads it (localised; None shows empty).</summary>
    public class ProtectionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a ProtectionType shows as an empty string.
            if (!(value is ProtectionType))
                return string.Empty;
            return new ProtectionTypeItem { Type = (ProtectionType)value }.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Each enum value is turned into text through Convert, and the first whose text
            // matches is returned; null or unmatched text gives None.
            foreach (ProtectionType type in Enum.GetValues(typeof(ProtectionType)))
            {
                if (Convert(type, typeof(string), parameter, culture) as string == text)
                    return type;
            }
            return ProtectionType.None;
        }
    }
}
