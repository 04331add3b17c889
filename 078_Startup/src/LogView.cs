using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace Startup
{
    /// <summary>
    /// Lists the latest log entries (newest first); a double click opens the entry in LogDetail.
    /// </summary>
    public class LogView : Window
    {
        private readonly ListView list = new ListView();

        public LogView()
        {
            Title = Localizer.LS("Startup.LogView", "日志");
            Width = 800;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var grid = new GridView();
            grid.Columns.Add(new GridViewColumn { Header = "Time", DisplayMemberBinding = new System.Windows.Data.Binding("Time") { StringFormat = "yyyy-MM-dd HH:mm:ss" }, Width = 150 });
            grid.Columns.Add(new GridViewColumn { Header = "Flag", DisplayMemberBinding = new System.Windows.Data.Binding("Flag"), Width = 90 });
            grid.Columns.Add(new GridViewColumn { Header = "Type", DisplayMemberBinding = new System.Windows.Data.Binding("Type"), Width = 80 });
            grid.Columns.Add(new GridViewColumn { Header = "Content", DisplayMemberBinding = new System.Windows.Data.Binding("Text"), Width = 440 });
            list.View = grid;
            list.MouseDoubleClick += List_MouseDoubleClick;
            Content = list;

            var items = Log.RecentItems;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                list.Items.Add(items[i]);
            }
        }

        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = list.SelectedItem as LogItem;
            if (item == null)
            {
                return;
            }
            var detail = new LogDetail { Owner = this };
            detail.txtTime.Text = item.Time.ToString("yyyy-MM-dd HH:mm:ss.fff");
            detail.txtFlag.Text = item.Flag;
            detail.txtType.Text = item.Type.ToString();
            detail.txtContent.Text = item.Text;
            detail.txtSource.Text = item.Source ?? string.Empty;
            detail.ShowDialog();
        }
    }
}
