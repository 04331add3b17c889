using System.Windows.Controls;

namespace Localizer.View
{
    /// <summary>The grid of the placeholder check; its columns are made by CheckViewWindow once the check is done.</summary>
    public class LocalizerCheckDataGrid : DataGrid
    {
        public LocalizerCheckDataGrid()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
        }
    }
}
