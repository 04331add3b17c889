/*
 * Backs a WPF page that queries processing records through an embedded DataGridPage and shows a
 * chart of production per period, with a combo box switching between two grids. Query, clear and
 * export are delegated to the grid page; RefreshGrid then reads the grid's data source to fill the
 * total, average and today-versus-yesterday pads for count, area and time. The year, month and day
 * combo boxes drive refreshData, which loads records from ProcessDataService and buckets them by
 * month, day or hour in initCharData. refreshChart then hosts the resulting points in a Windows
 * Forms chart form. Which pads and query rows are visible is read from configuration and from the
 * grid's visible columns once the grid has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms;
using Obledex.Phoenix.Localization;
using ProcessStatistic.DataService;

namespace ProcessStatistic
{
    /// <summary>
    /// QueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class QueryPage : System.Windows.Controls.UserControl
    {
        #region constants
        /// <summary>
        /// Row height used to collapse a query row whose column is not visible in the grid.
        /// </summary>
        readonly GridLength HideLength = new GridLength(0);
        /// <summary>
        /// Row height for a query row whose column is visible in the grid.
        /// </summary>
        readonly GridLength ShowLength = new GridLength(40);
        /// <summary>
        /// Separator for the "DisplayPad" configuration value, which lists pad names such as
        /// "PlatesNum;PlatesArea".
        /// </summary>
        readonly string[] VISIBLE_COLUMN_SPLITOR = new[] { ";" };
        /// <summary>
        /// Default pads shown when "DisplayPad" is empty; the entries must equal the Name of
        /// GroupBoxes in padsControl.
        /// </summary>
        readonly string[] visiblePads = new[] { "PlatesNum", "PlatesArea", "ProcessTime" };
        #endregion
        #region fields

        /// <summary>
        /// Source of the chart records and of the first year offered in the year combo box.
        /// </summary>
        private ProcessDataService processDataService;
        /// <summary>
        /// Raw records for the period picked in the year, month and day combo boxes, replaced on
        /// each refreshData.
        /// </summary>
        private List<ProcessParaData> processParaDatas;
        /// <summary>
        /// Chart points built from processParaDatas: two or three items per bucket, one per series,
        /// sharing the bucket's xValue.
        /// </summary>
        private List<ChartItem> processChartDatas;
        /// <summary>
        /// Chart form currently hosted in the page; refreshChart closes it before building a
        /// replacement.
        /// </summary>
        private Form1 f;
        #endregion

        #region constructors

        /// <summary>
        /// InitializeComponent must run first so the named combo boxes exist, and the service must
        /// exist before InitCombox asks it for the first year.
        /// </summary>
        public QueryPage()
        {
            InitializeComponent();
            processDataService = new ProcessDataService();
            InitCombox();
        }

        #endregion


        #region public properties
        /// <summary>
        /// Setting true resets the query window to the last ten days up to now, clears the clean-up
        /// date, then forwards to the grid page. Setting false does nothing, and the setter does
        /// not refresh the pads itself.
        /// </summary>
        public bool LoadOrRefresh
        {
            set
            {
                if (value)
                {
                    var dateTime = DateTime.Now;
                    dtStart.SelectedDate = dateTime.AddDays(-10);
                    dtEnd.SelectedDate = dateTime;
                    dtClearEnd.SelectedDate = null;

                    dataGridPage.LoadOrRefresh = value;
                }
            }
        }

        /// <summary>
        /// Exposes the embedded grid page so callers can work with it directly.
        /// </summary>
        public DataGridPage DataGridPage
        {
            get { return dataGridPage; }
        }

        /// <summary>
        /// Pass-through to the grid page's page size.
        /// </summary>
        public int PageSize
        {
            get { return dataGridPage.PageSize; }
            set { dataGridPage.PageSize = value; }
        }

        /// <summary>
        /// Read-only pass-through to the grid page's database size.
        /// </summary>
        public double DbSize
        {
            get { return dataGridPage.DbSize; }
        }

        /// <summary>
        /// Read-only pass-through to the grid page's database size limit.
        /// </summary>
        public double DbLimitSize
        {
            get { return dataGridPage.DbLimitSize; }
        }

        /// <summary>
        /// Read-only pass-through to the grid page's size check.
        /// </summary>
        public bool IsDbSizeTooLarge
        {
            get
            {
                return dataGridPage.IsDbSizeTooLarge;
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Fills the search tips and the three pads from the grid's current data source. It returns
        /// early, leaving the previous text in place, when there is no source or the source is
        /// empty.
        /// </summary>
        private void RefreshGrid()
        {
            if (dataGridPage.dataSource == null)
            {
                return;
            }

            var source = dataGridPage.dataSource;
            if (source == null || source.Count() < 1)
            {
                return;
            }
            string total = Localizer.LS("ProcessStatistic.Total", "共");
            string ItemCount = Localizer.LS("ProcessStatistic.ItemCount", "条");
            this.txbSearchTip.Text = string.Format("{0}{1}{2}", total, source.Count(), ItemCount);

            if (source.Any())
            {
                // Seconds are summed as a double and then truncated to int. The average uses
                // integer division, so 125 s over 2 records gives 62 s.
                int totalProcessTimeConsuming = (int)source.Sum(c => c.ProcessTimeConsuming.TotalSeconds);
                string AverageProcessTimeConsuming = Localizer.LS("ProcessStatistic.AverageProcessTimeConsuming", "平均加工时长");
                string TotalProcessTimeConsuming = Localizer.LS("ProcessStatistic.TotalProcessTimeConsuming", "总计加工时长");
                int averageProcessTimeConsuming = totalProcessTimeConsuming / source.Length;
                var totalTime = new TimeSpan(0, 0, totalProcessTimeConsuming);
                var averageTime = new TimeSpan(0, 0, averageProcessTimeConsuming);
                this.txbSearchTipTotal.Text = TotalProcessTimeConsuming + "：" + totalTime.ToString();
                this.txbSearchTipAvg.Text = AverageProcessTimeConsuming + "：" + averageTime.ToString();
                // Round-tripping through the short date string gives today's date at midnight, so
                // "today" is [00:00, next 00:00) and "yesterday" is the day before, both by
                // EndTime.
                DateTime dateNow = DateTime.Parse(DateTime.Now.ToShortDateString());
                List<ProcessPara> todayList = source.Where(c => c.EndTime >= dateNow && c.EndTime < dateNow.AddDays(1)).ToList();
                List<ProcessPara> yesterdayList = source.Where(c => c.EndTime >= dateNow.AddDays(-1) && c.EndTime < dateNow).ToList();
                GetIndexStatisticsCount(todayList, yesterdayList);
                GetIndexStatisticsArea(todayList, yesterdayList);
                GetIndexStatisticsTime(todayList, yesterdayList);
            }
            else
            {
                this.txbSearchTipTotal.Text = string.Empty;
                this.txbSearchTipAvg.Text = string.Empty;
            }
        }

        /// <summary>
        /// Compares the number of records finished today and yesterday and writes the relative
        /// change as a percentage.
        /// </summary>
        private void GetIndexStatisticsCount(List<ProcessPara> todayList, List<ProcessPara> yesterdayList)
        {
            double todayMathShapeCount = Convert.ToDouble(todayList.Count());
            double yesterdayMathShapeCount = Convert.ToDouble(yesterdayList.Count());
            // Starts at 1 so that, when yesterday is zero and today is not, the pad shows "100%".
            double proportion = 1;
            if (yesterdayMathShapeCount != 0)
            {
                // For example, today 6 and yesterday 4 give (6-4)/4 = 0.5, shown as "50%".
                proportion = (todayMathShapeCount - yesterdayMathShapeCount) / yesterdayMathShapeCount;
            }
            // This check runs after the division, so equal values, including both zero, always end
            // at 0%.
            if (yesterdayMathShapeCount == todayMathShapeCount)
            {
                proportion = 0;
            }
            todayProcessCount.Text = todayMathShapeCount.ToString();
            yesterdayProcessCount.Text = yesterdayMathShapeCount.ToString();
            proportionCount.Text = proportion.ToString("0%");
            SetIndexStatisticsApp(todayMathShapeCount, yesterdayMathShapeCount, proportionCount, countUpArrow, countDownArrow);

        }

        /// <summary>
        /// Same comparison as the count pad, applied to the summed Area of today's and yesterday's
        /// records.
        /// </summary>
        private void GetIndexStatisticsArea(List<ProcessPara> todayList, List<ProcessPara> yesterdayList)
        {
            // Both sums are rounded to two decimals before they are compared, so values that
            // differ only beyond that precision count as equal and show 0%.
            double todayArea = Math.Round(todayList.Sum(c => c.Area), 2);
            double yesterdayArea = Math.Round(yesterdayList.Sum(c => c.Area), 2);

            double proportion = 1;
            if (yesterdayArea != 0)
            {
                proportion = (todayArea - yesterdayArea) / yesterdayArea;
            }
            if (yesterdayArea == todayArea)
            {
                proportion = 0;
            }
            todayProcessArea.Text = todayArea.ToString("0.00");
            yesterdayProcessArea.Text = yesterdayArea.ToString("0.00");
            proportionArea.Text = proportion.ToString("0%");
            SetIndexStatisticsApp(todayArea, yesterdayArea, proportionArea, areaUpArrow, areaDownArrow);
        }

        /// <summary>
        /// Same comparison applied to processing time converted to hours and rounded to two
        /// decimals. For example, 5400 s today gives 1.50.
        /// </summary>
        private void GetIndexStatisticsTime(List<ProcessPara> todayList, List<ProcessPara> yesterdayList)
        {
            double todayTime = Math.Round(todayList.Sum(c => c.ProcessTimeConsuming.TotalHours), 2);
            double yesterdayTime = Math.Round(yesterdayList.Sum(c => c.ProcessTimeConsuming.TotalHours), 2);

            double proportion = 1;
            if (yesterdayTime != 0)
            {
                proportion = (todayTime - yesterdayTime) / yesterdayTime;
            }
            if (yesterdayTime == todayTime)
            {
                proportion = 0;
            }
            todayProcessTime.Text = todayTime.ToString("0.00");
            yesterdayProcessTime.Text = yesterdayTime.ToString("0.00");
            proportionTime.Text = proportion.ToString("0%");
            SetIndexStatisticsApp(todayTime, yesterdayTime, proportionTime, timeUpArrow, timeDownArrow);
        }

        /// <summary>
        /// Colours the percentage text p and shows at most one arrow. An increase shows the up
        /// arrow u in red, a decrease shows the down arrow d in green, and no change shows black
        /// text with both arrows hidden.
        /// </summary>
        private void SetIndexStatisticsApp(double todayValue, double yesterdayValue, TextBlock p, TextBlock u, TextBlock d)
        {
            if (todayValue > yesterdayValue)
            {
                p.Foreground = Brushes.Red;
                u.Visibility = Visibility.Visible;
                u.Foreground = Brushes.Red;
                d.Visibility = Visibility.Collapsed;
            }
            else if (todayValue < yesterdayValue)
            {
                p.Foreground = Brushes.Green;
                u.Visibility = Visibility.Collapsed;
                d.Visibility = Visibility.Visible;
                d.Foreground = Brushes.Green;
            }
            else
            {
                p.Foreground = Brushes.Black;
                u.Visibility = Visibility.Collapsed;
                d.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// An empty date picker becomes DateTime.MinValue or DateTime.MaxValue, so that side of the
        /// range is left open. RefreshGrid must run after Query because it reads the data source
        /// the query has just filled.
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            string barCode = txtBarCode.Text;
            string name = txtName.Text;
            DateTime start = dtStart.SelectedDate ?? DateTime.MinValue;
            DateTime end = dtEnd.SelectedDate ?? DateTime.MaxValue;
            dataGridPage.Query(barCode, name, start, end);
            RefreshGrid();
        }

        /// <summary>
        /// Pressing Enter anywhere inside the search group box runs the same query as the button.
        /// </summary>
        private void GroupBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnQuery_Click(sender, e);
            }
        }

        /// <summary>
        /// Deletes records through the grid page up to the chosen clean-up date and reports how
        /// many were removed. With no date chosen it only asks for one and blanks the time totals.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txbClearTip.Text = string.Empty;
            if (this.dtClearEnd.SelectedDate.HasValue)
            {
                int count = this.dataGridPage.Clear(this.dtClearEnd.SelectedDate.Value);
                string clear = Localizer.LS("ProcessStatistic.Clear", "清理");
                string ItemCount = Localizer.LS("ProcessStatistic.ItemCount", "条");
                txbClearTip.Text = string.Format("{0}{1}{2}",clear, count, ItemCount);
            }
            else
            {
                string SelectDate = Localizer.LS("ProcessStatistic.SelectDate", "请选择日期");
                txbClearTip.Text = SelectDate;
                txbSearchTipAvg.Text=string.Empty;
                txbSearchTipTotal.Text=string.Empty;
            }
            // The pads are reset to zero in both branches, even when nothing was deleted; they are
            // filled again by the next query.
            todayProcessCount.Text = "0";
            yesterdayProcessCount.Text = "0";
            proportionCount.Text = string.Empty;
            countUpArrow.Visibility = Visibility.Collapsed;
            countDownArrow.Visibility = Visibility.Collapsed;
            todayProcessArea.Text = "0.00";
            yesterdayProcessArea.Text = "0.00";
            proportionArea.Text = string.Empty;
            areaUpArrow.Visibility = Visibility.Collapsed;
            areaDownArrow.Visibility = Visibility.Collapsed;
            todayProcessTime.Text = "0.00";
            yesterdayProcessTime.Text = "0.00";
            proportionTime.Text = string.Empty;
            timeUpArrow.Visibility = Visibility.Collapsed;
            timeDownArrow.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Exports the grid's current data to the .xlsx file the user picks. An empty grid only
        /// shows a message, and cancelling the dialog changes nothing.
        /// </summary>
        private void btnExport_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.dataGridPage.IsEmpty)
                {
                    string ls = Localizer.LS("ProcessStatistic.NoDataToExport", "没有要导出的数据");
                    this.txbSearchTip.Text = ls;
                    return;
                }

                //E:弹出保存文件窗口 选择保存路径
                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.Filter = "excel|*.xlsx";

                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    this.dataGridPage.Export(saveDlg.FileName);
                    string ls = Localizer.LS("ProcessStatistic.ExportSuccess", "导出成功");
                    this.txbSearchTip.Text = ls;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Applies the grid's visible columns to the query rows, so a search field is hidden when
        /// its column is hidden.
        /// </summary>
        private void SetVisibleColumns()
        {
            string[] columns = dataGridPage.GetVisibleColumns();
            SetVisibleQueryRows(columns);
        }

        //统计数量框可视控制
        private void SetVisiblePads()
        {
            // The configuration value overrides visiblePads entirely; names are matched exactly
            // against GroupBox names.
            string visible = ConfigHelper.GetConfig("DisplayPad");
            string[] columns;
            if (!string.IsNullOrEmpty(visible))
            {
                columns = visible.Split(VISIBLE_COLUMN_SPLITOR, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                columns = visiblePads;
            }

            bool visibleHappen = false;
            foreach (var item in padsControl.Children)
            {
                System.Windows.Controls.GroupBox gb = item as System.Windows.Controls.GroupBox;
                if (gb != null)
                {
                    if (Array.IndexOf(columns, gb.Name) >= 0)
                    {
                        gb.Visibility = Visibility.Visible;
                        visibleHappen = true;
                    }
                    else
                    {
                        gb.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // When no pad matched, the title and the whole pad panel are collapsed as well.
            if (visibleHappen == false)
            {
                plateTitle.Visibility = Visibility.Collapsed;
                padsControl.Visibility = Visibility.Collapsed;
            }
            // The area labels follow the PlatesArea pad. refreshData runs only when that pad is
            // visible, because initCharData reads the pad's visibility to decide whether to build
            // an area series and must see the final state.
            if (this.PlatesArea.Visibility == System.Windows.Visibility.Collapsed)
            {
                this.lblInfoArea.Visibility = Visibility.Collapsed;
                this.lblArea.Visibility = Visibility.Collapsed;
            }
            else
            {
                refreshData();
            }
        }

        //查询区域
        private void SetVisibleQueryRows(string[] visibleColumns)
        {
            // A row is shown only when its exact column name appears in the list; any other value
            // hides it.
            GridLength len;
            len = visibleColumns.Contains("BarCode") ? ShowLength : HideLength;
            barCodeRow.Height = len;

            len = visibleColumns.Contains("Name") ? ShowLength : HideLength;
            barNameRow.Height = len;
        }

        /// <summary>
        /// Runs once the grid has loaded, when its visible columns and the pad controls can be
        /// read.
        /// </summary>
        private void dataGridPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            SetVisibleColumns();
            SetVisiblePads();
            dataGridPage.Pager.ShowPageOperationElement(true);
        }

        /// <summary>
        /// The null guard covers selection changes that arrive before both grids exist, such as
        /// during XAML loading. Index 0 shows processStatisticsGrid, index 1 shows
        /// dataStatisticsGrid, and any other index changes nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.processStatisticsGrid == null || this.dataStatisticsGrid == null)
            {
                return;
            }
            if (this.statisticsComboBox.SelectedIndex == 0)
            {
                this.processStatisticsGrid.Visibility = Visibility.Visible;
                this.dataStatisticsGrid.Visibility = Visibility.Collapsed;
            }
            else if (this.statisticsComboBox.SelectedIndex == 1)
            {
                this.processStatisticsGrid.Visibility = Visibility.Collapsed;
                this.dataStatisticsGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The year list runs from the first year in the database up to the current year. It is
        /// empty if the first year is later than now. The leading "" in the month list stands for
        /// the whole year.
        /// </summary>
        private void InitCombox()
        {
            var year = processDataService.GetDbFirstYear();
            List<int> years = new List<int>();
            for (int i = year; i <= DateTime.Now.Year; i++)
            {
                years.Add(i);
            }

            this.yearComboBox.ItemsSource = years;
            this.monthComboBox.ItemsSource = new List<string>() { "", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
            // The order matters while the selection handlers are attached. Selecting the year
            // blanks month and day, then selecting the month builds the day list that the final
            // day assignment picks from.
            this.yearComboBox.SelectedItem = DateTime.Now.Year;
            this.monthComboBox.SelectedItem = DateTime.Now.Month.ToString();
            this.dayComboBox.SelectedItem = DateTime.Now.Day.ToString();
        }

        /// <summary>
        /// A new year always resets to the whole-year view, with month and day both "".
        /// </summary>
        private void yearComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.yearComboBox.SelectedItem == null)
            {
                return;
            }
            this.monthComboBox.SelectedItem = "";
            this.dayComboBox.SelectedItem = "";
            refreshData();
        }

        private void monthComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.monthComboBox.SelectedItem == null)
            {
                return;
            }
            // The leading "" stands for the whole month. Real days are added only when a month is
            // chosen, using DaysInMonth, so February 2024 gives 1 to 29.
            List<string> days = new List<string>() { "" };
            if (this.monthComboBox.SelectedItem.ToString() != "")
            {
                int day = DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem));
                for (int i = 1; i <= day; i++)
                {
                    days.Add(i.ToString());
                }
            }
            // The list is replaced before the day selection is reset to "", so the new list opens
            // on the whole-month entry (an item absent from the list would leave it null).
            this.dayComboBox.ItemsSource = days;
            this.dayComboBox.SelectedItem = "";
            refreshData();
        }

        /// <summary>
        /// A null selection, which can occur while the day list is being replaced, is ignored
        /// instead of reloading.
        /// </summary>
        private void dayComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dayComboBox.SelectedItem == null)
            {
                return;
            }
            refreshData();
        }

        /// <summary>
        /// Only redraws from the existing chart points; no data is reloaded.
        /// </summary>
        private void chartTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.yearComboBox.SelectedItem == null)
            {
                return;
            }
            refreshChart();
        }

        /// <summary>
        /// Turns the year, month and day selection into a date range, loads its records, rebuilds
        /// the chart points and redraws. Day takes priority over month, and month over whole year.
        /// </summary>
        private void refreshData()
        {
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            if (this.yearComboBox.SelectedItem == null)
            {
                return;
            }

            if (this.dayComboBox.SelectedItem.ToString() != "")
            {

                // For a single day, start and end are the same date at midnight.
                start = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem), Convert.ToInt32(this.dayComboBox.SelectedItem));
                end = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem), Convert.ToInt32(this.dayComboBox.SelectedItem));
            }
            else if (this.monthComboBox.SelectedItem.ToString() != "")
            {
                // For a month, the range runs from the 1st to the last day, both at midnight. For
                // example, April 2023 gives 1 April to 30 April.
                start = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem), 1);
                end = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem), DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem)));
            }
            else
            {
                // For a whole year, the range runs from 1 January to 31 December.
                start = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), 1, 1);
                end = new DateTime(Convert.ToInt32(this.yearComboBox.SelectedItem), 12, DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), 12));
            }
            processParaDatas = processDataService.getData(start, end);
            initCharData();
            refreshChart();
        }

        /// <summary>
        /// Closes the previous chart form first, then returns without building a new one when there
        /// are no points.
        /// </summary>
        private void refreshChart()
        {
            if (f != null)
            {
                f.Close();
            }
            if (this.processChartDatas == null || this.processChartDatas.Count < 1)
            {
                return;
            }
            // Index 1 of the chart type combo box selects a line chart; any other index keeps
            // columns.
            System.Windows.Forms.DataVisualization.Charting.SeriesChartType chartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
            if (this.chartTypeComboBox.SelectedIndex == 1)
            {
                chartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            }
            // The title is built up as year, then month and day when they are chosen, followed by
            // the localized chart caption.
            string title = string.Format("{0}{1}", this.yearComboBox.SelectedItem, Localizer.LS("ProcessStatistic.Year", "年"));
            if (this.monthComboBox.SelectedItem.ToString() != "")
            {
                title = string.Format("{0}{1}{2}", title, this.monthComboBox.SelectedItem, Localizer.LS("ProcessStatistic.Month", "月"));
            }
            if (this.dayComboBox.SelectedItem.ToString() != "")
            {
                title = string.Format("{0}{1}{2}", title, this.dayComboBox.SelectedItem, Localizer.LS("ProcessStatistic.Day", "日"));
            }
            this.lblTitle.Content = title + " " + Localizer.LS("ProcessStatistic.DataChart", "产能数据统计图");
            // Sets the x range of the chart. The hour view gets interval 0 (min) and max 23; the
            // day and month views force interval 1, with the days in the month or 12 as max.
            int max = 0;
            int min;
            if (this.dayComboBox.SelectedItem != null)
            {
                min = 0;
            }
            else
            {
                min = 1;
            }
            int interval = min;

            if (this.dayComboBox.SelectedItem.ToString() != "")
            {
                max = 23;
            }
            else if (monthComboBox.SelectedItem.ToString() != "")
            {
                interval = 1;
                max = DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem));
            }
            else
            {
                interval = 1;
                max = 12;
            }
            // The bounds passed are one below and one above those values. The hour view gives -1
            // and 24, a 30-day month gives 0 and 31, and a year gives 0 and 13.
            this.f = new Form1(processChartDatas, chartType, interval - 1, max + 1);
            // A non-top-level, borderless form can be placed as the child of the winform host
            // inside this WPF page.
            this.f.TopLevel = false;
            this.f.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.winform.Child = f;
        }

        /// <summary>
        /// Builds chart points for each hour of a chosen day, each day of a chosen month, or each
        /// month of the year. Each bucket gets a count, a time in hours and, when the area pad is
        /// visible, an area. The totals labels are filled from all loaded records.
        /// </summary>
        private void initCharData()
        {
            if (processParaDatas == null)
            {
                return;
            }
            processChartDatas = new List<ChartItem>();
            bool isarea = false;
            if (this.PlatesArea.Visibility == Visibility.Visible)
            {
                isarea = true;
            }
            int year = Convert.ToInt32(this.yearComboBox.SelectedItem);
            if (this.dayComboBox.SelectedItem.ToString() != "")
            {
                int month = Convert.ToInt32(this.monthComboBox.SelectedItem);
                int day = Convert.ToInt32(this.dayComboBox.SelectedItem);
                // Hour buckets run from hh:00:00 to hh:59:59 inclusive, judged by EndTime, with x
                // values 0 to 23.
                for (int i = 0; i < 24; i++)
                {
                    DateTime startTime = new DateTime(year, month, day, i, 0, 0);
                    DateTime endTime = new DateTime(year, month, day, i, 59, 59);
                    int number = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Count();
                    // ProcessTimeConsuming here is summed as seconds and divided by 3600, so 5400
                    // s in a bucket plots as 1.5 h.
                    double times = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.ProcessTimeConsuming) / 3600;
                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoNumber", "数量") + "(pcs)", xValue = i, yValue = number });
                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoTimes", "时间") + "(h)", xValue = i, yValue = times });
                    if (isarea)
                    {
                        double area = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.Area);
                        processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoArea", "面积") + "(㎡)", xValue = i, yValue = area });
                    }
                }
            }
            else if (this.monthComboBox.SelectedItem.ToString() != "")
            {
                int month = Convert.ToInt32(this.monthComboBox.SelectedItem);
                int daycount = DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), Convert.ToInt32(this.monthComboBox.SelectedItem));
                // Day buckets cover 00:00:00 to 23:59:59 of each day, with x equal to the day of
                // the month.
                for (int i = 1; i <= daycount; i++)
                {
                    DateTime startTime = new DateTime(year, month, i, 0, 0, 0);
                    DateTime endTime = new DateTime(year, month, i, 23, 59, 59);

                    int number = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Count();

                    double times = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.ProcessTimeConsuming) / 3600;

                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoNumber", "数量") + "(pcs)", xValue = i, yValue = number });
                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoTimes", "时间") + "(h)", xValue = i, yValue = times });
                    if (isarea)
                    {
                        double area = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.Area);
                        processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoArea", "面积") + "(㎡)", xValue = i, yValue = area });
                    }
                }
            }
            else
            {
                // Month buckets run from the 1st at 00:00:00 to the last day at 23:59:59, with x
                // values 1 to 12.
                for (int i = 1; i <= 12; i++)
                {
                    int daycount = DateTime.DaysInMonth(Convert.ToInt32(this.yearComboBox.SelectedItem), i);
                    DateTime startTime = new DateTime(year, i, 1, 0, 0, 0);
                    DateTime endTime = new DateTime(year, i, daycount, 23, 59, 59);
                    int number = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Count();
                    double times = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.ProcessTimeConsuming) / 3600;
                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoNumber", "数量") + "(pcs)", xValue = i, yValue = number });
                    processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoTimes", "时间") + "(h)", xValue = i, yValue = times });
                    if (isarea)
                    {
                        double area = processParaDatas.Where(it => it.EndTime >= startTime && it.EndTime <= endTime).Sum(it => it.Area);
                        processChartDatas.Add(new ChartItem() { Desc = Localizer.LS("ProcessStatistic.StatisticInfoArea", "面积") + "(㎡)", xValue = i, yValue = area });
                    }
                }
            }
            // The totals cover every loaded record, not only those inside a bucket. Area and hours
            // are rounded to three decimals.
            this.lblArea.Content = (Math.Round(processParaDatas.Sum(it => it.Area), 3)).ToString() + " ㎡";
            this.lblNumber.Content = processParaDatas.Count().ToString() + " pcs";
            this.lblTimes.Content = (Math.Round(processParaDatas.Sum(it => it.ProcessTimeConsuming) / 3600, 3)).ToString() + " h";
        }

        /// <summary>
        /// Refreshes the pads from whatever the grid already holds, then reloads the chart when a
        /// year is selected.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.RefreshGrid();
            if (this.yearComboBox.SelectedItem == null)
            {
                return;
            }
            refreshData();
        }


    }
}
