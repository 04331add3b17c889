using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ProcessStatistic.DataService;

namespace ProcessStatistic
{
    /// <summary>
    /// 加工记录表: the records of the last query (dataSource), shown a page at a time.
    /// </summary>
    public partial class DataGridPage : UserControl
    {
        private const double DEFAULT_DB_LIMIT_SIZE = 100;
        private readonly string[] VISIBLE_COLUMN_SPLITOR = new[] { ";" };
        private readonly ProcessDataService processDataService = new ProcessDataService();

        internal ProcessPara[] dataSource;
        private string lastBarCode = string.Empty;
        private string lastName = string.Empty;
        private DateTime lastStart = DateTime.Now.AddDays(-10);
        private DateTime lastEnd = DateTime.Now;

        public DataGridPage()
        {
            InitializeComponent();
            pager.PageChanged += ShowPage;
            SetColumnVisibility();
        }

        public Pager Pager
        {
            get { return pager; }
        }

        public int PageSize { get; set; } = 20;

        /// <summary>Database file size in MB.</summary>
        public double DbSize
        {
            get { return processDataService.GetDbSize(); }
        }

        /// <summary>Size in MB above which the database should be cleared.</summary>
        public double DbLimitSize { get; set; } = DEFAULT_DB_LIMIT_SIZE;

        public bool IsDbSizeTooLarge
        {
            get { return DbSize > DbLimitSize; }
        }

        public bool IsEmpty
        {
            get { return dataSource == null || dataSource.Length == 0; }
        }

        /// <summary>Runs the last query again.</summary>
        public bool LoadOrRefresh
        {
            set
            {
                if (value)
                {
                    Query(lastBarCode, lastName, lastStart, lastEnd);
                }
            }
        }

        public void Query(string barCode, string name, DateTime start, DateTime end)
        {
            lastBarCode = barCode;
            lastName = name;
            lastStart = start;
            lastEnd = end;
            dataSource = processDataService.Query(barCode, name, start, end);
            int pageCount = (dataSource.Length + PageSize - 1) / PageSize;
            pager.Update(0, pageCount);
            ShowPage(0);
        }

        public int Clear(DateTime date)
        {
            int count = processDataService.Clear(date);
            Query(lastBarCode, lastName, lastStart, lastEnd);
            return count;
        }

        public void Export(string path)
        {
            List<KeyValuePair<string, string>> columns = dataGrid.Columns
                .Where(c => c.Visibility == Visibility.Visible)
                .Select(c => new KeyValuePair<string, string>(ColumnName(c), c.Header.ToString()))
                .ToList();
            ProcessDataService.Export(dataSource, columns, path);
        }

        /// <summary>Names of the shown columns (the ProcessPara property each one binds).</summary>
        public string[] GetVisibleColumns()
        {
            return dataGrid.Columns.Where(c => c.Visibility == Visibility.Visible).Select(ColumnName).ToArray();
        }

        private void ShowPage(int pageIndex)
        {
            dataGrid.ItemsSource = dataSource.Skip(pageIndex * PageSize).Take(PageSize).ToList();
        }

        private string ColumnName(DataGridColumn column)
        {
            return ((System.Windows.Data.Binding)((DataGridBoundColumn)column).Binding).Path.Path;
        }

        /// <summary>
        /// VisibleColumns is a ';'-separated list of column names; when it is missing or empty all
        /// columns are shown.
        /// </summary>
        private void SetColumnVisibility()
        {
            string visible = ConfigHelper.GetConfig("VisibleColumns");
            if (string.IsNullOrEmpty(visible))
            {
                return;
            }
            string[] columns = visible.Split(VISIBLE_COLUMN_SPLITOR, StringSplitOptions.RemoveEmptyEntries);
            foreach (DataGridColumn column in dataGrid.Columns)
            {
                column.Visibility = Array.IndexOf(columns, ColumnName(column)) >= 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
