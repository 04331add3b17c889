/*
 * Extends the base servo parameter grid with a way to move keyboard focus to a given cell, and
 * merges a theme dictionary into the application resources before the type is first used. Setting
 * ResetFocus to true focuses the first cell through CellFocus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Controls.BusServo.ServoParameter;
using Obledex.Phoenix.MotionControl.Core;

using Obledex.Phoenix.UI.Interactions;

namespace UISource
{
    public class ServoParameterGrid : Obledex.Phoenix.UI.Controls.BusServo.ServoParameter.ServoParameterGrid
    {
        static ServoParameterGrid()
        {
            // The static constructor runs once per type, so the dictionary is added a single time,
            // and it needs Application.Current to exist.
            Uri uri = new Uri("pack://application:,,,/PhoenixWood.UI;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute);
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = uri });
        }

        public ServoParameterGrid()
        {
            if (UIFrames.IsInDesignerMode)
                return;
        }

        public bool ResetFocus
        {
            set
            {
                // Setting false does nothing; true focuses row 0, column 0.
                if (!value)
                    return;
                this.CellFocus(0, 0);
            }
        }

        public void CellFocus(int row, int col)
        {
            int rows = this.Items.Count;
            int cols = this.Columns.Count;
            // Out-of-range indices, including any index on an empty grid, are ignored.
            if (row < 0 || row >= rows || col < 0 || col >= cols)
                return;
            // Scrolling first lets a virtualized row get a generated container; without it
            // ContainerFromIndex can return null and the method stops.
            this.ScrollIntoView(this.Items[row]);
            UIElement ui = this.ItemContainerGenerator.ContainerFromIndex(row) as UIElement;
            if (ui == null)
                return;
            FrameworkElement content = this.ColumnFromDisplayIndex(col).GetCellContent(ui as DataGridRow);
            // Focus goes to the cell that holds the content when one is found, otherwise to the
            // whole row.
            if (content != null)
                ui = content.Parent as UIElement;
            this.SelectedIndex = row;
            ui.Focus();
        }
    }
}
