/*
 * Edits a list of curve points in a DataGrid and checks every change so the list stays ordered by
 * X between its two end points. Buttons add a midpoint before the last point, delete an inner row,
 * or cut the list back to its two end points. Cell edits are parsed, range-checked and compared
 * with the neighbouring rows before the list is rebuilt. Each accepted change updates
 * SampleData.SelectedPoint and then raises RepaintCurveHandler so a listener can redraw the curve.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obledex.Phoenix.Localization;

namespace UISource
{
    public partial class FitGrid
    {
        #region Fields

        public static readonly DependencyProperty SampleDataProperty =
            DependencyProperty.Register("SampleData", typeof (SampleData), typeof (FitGrid));

        public static readonly DependencyProperty SlaveHeaderNameProperty
            = DependencyProperty.Register("SlaveHeaderName", typeof (string), typeof (FitGrid),
                new PropertyMetadata(null, SlaveHeaderNameChanged));

        public static readonly DependencyProperty HorizontalHeaderNameProperty
            = DependencyProperty.Register("HorizontalHeaderName", typeof (string), typeof (FitGrid),
                new PropertyMetadata(null, HorizontalHeaderNameChanged));

        /// <summary>
        /// Digits allowed after the decimal point while typing; the PreviewTextInput handler added
        /// in FpGrid_PreparingCellForEdit enforces it.
        /// </summary>
        private const int MAX_DECIMAL_PLACES = 3;
        /// <summary>
        /// Raised with no arguments after the points or the selection change, so listeners must
        /// read SampleData themselves.
        /// </summary>
        public event System.Action RepaintCurveHandler;
        /// <summary>
        /// Limits for edited values; the X limits also stand in as the outer neighbours of the
        /// first and last rows and identify end points whose X is locked.
        /// </summary>
        public double YMaxValue { get; set; } = 100;
        public double YMinValue { get; set; } = 0;
        public double XMaxValue { get; set; } = 100;
        public double XMinValue { get; set; } = 0;

        public FitGrid()
        {
            this.InitializeComponent();
            // Makes this control the grid's data context, so bindings inside the grid see
            // properties such as SampleData.
            this.FpGrid.DataContext = this;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        #endregion

        #region Properties

        public SampleData SampleData
        {
            get { return (SampleData) this.GetValue(SampleDataProperty); }
            set { this.SetValue(SampleDataProperty, value); }
        }
        public string SlaveHeaderName
        {
            get { return (string) this.GetValue(SlaveHeaderNameProperty); }
            set { this.SetValue(SlaveHeaderNameProperty, value); }
        }
        public string HorizontalHeaderName
        {
            get { return (string) this.GetValue(HorizontalHeaderNameProperty); }
            set { this.SetValue(HorizontalHeaderNameProperty, value); }
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// Copies the new header text straight into the column header; the XMinValue..XMaxValue
        /// column is HostColumn, set by HorizontalHeaderNameChanged below.
        /// </summary>
        private static void SlaveHeaderNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FitGrid c)
            {
                c.SlaveColumn.Header = e.NewValue;
            }
        }

        private static void HorizontalHeaderNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FitGrid c)
            {
                c.HostColumn.Header = e.NewValue;
            }
        }
        #endregion

        /// <summary>
        /// Inserts a point halfway between the last two points, just before the last one; fewer
        /// than two points means there is no pair to split.
        /// </summary>
        private void AddPoint(object sender, RoutedEventArgs e)
        {
            // Commits a pending row edit first so the midpoint uses the values just typed.
            this.FpGrid.CommitEdit(DataGridEditingUnit.Row, true);
            if (this.SampleData?.PointList == null || this.SampleData.PointList.Count < 2) return;
            var count = this.SampleData.PointList.Count;
            // Truncated to whole numbers: with (40,20) and (100,100) as the last two points, x =
            // 70 and y = 60.
            var x = (int)((this.SampleData.PointList[count - 2].X + this.SampleData.PointList[count - 1].X) / 2);
            var y = (int)((this.SampleData.PointList[count - 2].Y + this.SampleData.PointList[count - 1].Y) / 2);
            // Truncation can land on an existing X, e.g. last two X values 69 and 70 give 69, so
            // such a midpoint is refused instead of duplicating X.
            if (this.SampleData.PointList.Any(t => System.Math.Abs(t.X - x) < 0.000001)) return;
            if (x < this.SampleData.PointList[count - 2].X) return;
            var p = new Point(x, y);
            if (!this.SampleData.PointList.Contains(p))
            {
                // Inserting at count - 1 keeps the last point last and the list sorted by X.
                this.SampleData.PointList.Insert(count - 1, p);
                this.SampleData.SelectedPoint = p;
                RepaintCurveHandler?.Invoke();
            }
        }

        private void DeletePoint(object sender, RoutedEventArgs e)
        {
            // The selected row index is used directly as an index into PointList.
            var index = this.FpGrid.SelectedIndex;
            if (index == -1) return;
            // The first and last rows are the fixed end points and cannot be deleted.
            if (index == 0 || index == this.SampleData.PointList.Count - 1)
            {
                MessageBox.Show(string.Format(Localizer.LS("SpeedAdjust.NotAllowDeletePoint", "不允许删除端点！")), @"NcStudio", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return;
            }
            // Selection moves to the previous row before removal; index is at least 1 here, so
            // index - 1 exists.
            this.SampleData.SelectedPoint = this.SampleData.PointList[index - 1];
            this.SampleData.PointList.RemoveAt(index);
            RepaintCurveHandler?.Invoke();
        }

        private void ClearPoint(object sender, RoutedEventArgs e)
        {
            // Two or fewer points are only end points, so there is nothing to clear.
            if (this.SampleData.PointList.Count <= 2) return;
            var firstPoint = this.SampleData.PointList[0];
            var lastPoint = this.SampleData.PointList[this.SampleData.PointList.Count - 1];
            this.SampleData.PointList.Clear();
            this.SampleData.PointList.Add(firstPoint);
            this.SampleData.PointList.Add(lastPoint);
            // Point is compared by value; a selection that was not an end point no longer exists,
            // so it is reset to (-1,-1), the same value used for "no selection".
            if (!this.SampleData.SelectedPoint.Equals(firstPoint) && !this.SampleData.SelectedPoint.Equals(lastPoint))
            {
                this.SampleData.SelectedPoint = new Point(-1, -1);
            }
            RepaintCurveHandler?.Invoke();
        }

        private void ShowCheckMsgBox()
        {
            MessageBox.Show(string.Format(Localizer.LS("SpeedAdjust.CheckData", "数据非单调递增，请检查数据的合法性！")), @"NcStudio", MessageBoxButton.OK,
                MessageBoxImage.Hand);
        }

        /// <summary>
        /// Validates a finished cell edit and, if accepted, rebuilds PointList with the new value;
        /// every rejection restores the old text and returns without touching the list.
        /// </summary>
        private void FpGrid_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var dataContext = e.Row.DataContext;
            if (dataContext == null) return;
            var point = (Point)dataContext;
            // Display index 0 is treated as the X column and any other index as the Y column.
            int displayColumnIndex = e.Column.DisplayIndex;
            if (!(e.EditingElement is TextBox textBox)) return;
            //验证数据是否合法
            double res;
            // Rejects text that does not parse or falls outside the X or Y limits for its column.
            if (!double.TryParse(textBox.Text, out res) ||
                (displayColumnIndex == 0 && (res < this.XMinValue || res > this.XMaxValue)
                 || displayColumnIndex == 1 && (res < this.YMinValue || res > this.YMaxValue)))
            {
                textBox.Text = displayColumnIndex == 0 ? point.X.ToString("F0") : point.Y.ToString("F0");
                MessageBox.Show(string.Format(Localizer.LS("SpeedAdjust.InvalidData", "无效数据，请检查数据的合法性！")), @"NcStudio", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (displayColumnIndex == 0)
            {
                // A point whose X equals XMinValue or XMaxValue is an end point, so its X cannot
                // be changed.
                if (System.Math.Abs(point.X - this.XMinValue) < 0.000001 || System.Math.Abs(point.X - this.XMaxValue) < 0.000001)
                {
                    textBox.Text = point.X.ToString("F0");
                    MessageBox.Show(string.Format(Localizer.LS("SpeedAdjust.DefaultData", "默认值不允许修改！")), @"NcStudio", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

            }

            if (displayColumnIndex == 0)
            {
                // An unchanged X needs no reordering, so the method stops here.
                if (System.Math.Abs(res - point.X) < 0.000001)
                {
                    textBox.Text = point.X.ToString("F0");
                    return;
                }
            }

            // Works on a copy so the bound list is only changed once the edit passes.
            var list = this.SampleData.PointList.ToList(); //拷贝一份数据用来检测
            var index = e.Row.GetIndex(); //当前修改的这一行位置
            Point val;

            if (displayColumnIndex == 0)
            {
                val = new Point(){Y = point.Y};
                int count = this.FpGrid.Items.Count;

                // Neighbours bound the new X strictly: with rows at X 40, 70 and 100, editing 70
                // accepts only values above 40 and below 100; the first and last rows use
                // XMinValue and XMaxValue.
                double minx = (index - 1) < 0 ? this.XMinValue : list[index - 1].X;
                double maxx = (index + 1) > count - 1 ? this.XMaxValue : list[index + 1].X;
                if (res <= minx || res >= maxx)
                {
                    val.X = point.X;
                    this.ShowCheckMsgBox();
                    textBox.Text = point.X.ToString("F0");
                    return;
                }
                val.X = res;
                list.Add(val);
            }
            else
            {
                val = new Point() { X = point.X };
                int count = this.FpGrid.Items.Count;
                double miny = (index - 1) < 0 ? this.YMinValue : list[index - 1].Y;
                double maxy = (index + 1) > count - 1 ? this.YMaxValue : list[index + 1].Y;

                // Y is checked inclusively, so a value equal to a neighbour's Y is allowed,
                // keeping Y non-decreasing.
                if (res < miny || res > maxy)
                {
                    val.Y = point.Y;
                    this.ShowCheckMsgBox();
                    textBox.Text = point.Y.ToString("F0");
                    return;
                }
                val.Y = res;
                list.Add(val);
            }
            // The copy holds the old point plus the new one; removing the old one and sorting by X
            // puts the new point in its row before the list is refilled.
            this.SampleData.PointList.Clear();
            list.Remove(point); //移除原点。
            list.Sort((x, y) => x.X.CompareTo(y.X));
            list.ForEach(t => { this.SampleData.PointList.Add(t); }); //重新选取数值。
            this.SampleData.SelectedPoint = val;
            RepaintCurveHandler?.Invoke();
        }

        private void FpGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var index = this.FpGrid.SelectedIndex;
            // The grid row order matches PointList, so the row index picks the point directly.
            this.SampleData.SelectedPoint = index == -1 ? new Point(-1, -1) : this.SampleData.PointList[index];
            RepaintCurveHandler?.Invoke();
        }

        private void FpGrid_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as DataGrid)?.BeginEdit();
        }

        private void FpGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            if (e.Column is DataGridTextColumn)
            {
                if (e.EditingElement is TextBox element)
                {
                    // Builds the text as it would look after the keystroke, inserted at the caret,
                    // and blocks the keystroke if more than MAX_DECIMAL_PLACES digits follow the
                    // first dot, e.g. typing 6 into "12.345" gives "12.3456" and is refused.
                    TextCompositionEventHandler eh = (s, args) =>
                    {
                        if (s is TextBox box)
                        {
                            var text = box.Text.Insert(box.SelectionStart, args.Text);
                            if (text.Contains(".") && text.Split('.')[1].Length > MAX_DECIMAL_PLACES)
                            {
                                args.Handled = true;
                            }
                        }
                    };
                    element.PreviewTextInput += eh;
                }
            }
        }
    }
}
