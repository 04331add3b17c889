/*
 * Hosts the mod manager screen and binds every instance to the shared view-model singleton.
 * BindingOperation commits pending binding values under this control back to their sources.
 * OnRenderSizeChanged moves the mod grid, the splitter and the property grid between a
 * side-by-side and a stacked arrangement of the same grid. The switch point is an actual width of
 * 1080.
 */
using DravaVik.Addin.Model;
using DravaVik.Addin.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DravaVik.Addin.View
{
    /// <summary>
    /// DravaVikModManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class DravaVikModManagerView : UserControl
    {
        public DravaVikModManagerView()
        {
            InitializeComponent();
            // Every view created here shares the one view-model instance, so its state is the same
            // across them.
            this.DataContext = DravaVikModManagerViewModel.Instance;
        }

        public void BindingOperation()
        {
            // ToList copies the pending bindings into a list before any UpdateSource call runs.
            BindingOperations.GetSourceUpdatingBindings(this).ToList().ForEach(x => x.UpdateSource());
        }

        /// <summary>
        /// Only widths strictly above 1080 give the side-by-side layout, so 1081 is side by side
        /// and 1080 is stacked.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            if (this.ActualWidth > 1080)
            {
                //左右布局
                Grid.SetRow(this.DataGridModInfo, 0);
                // The mod grid fills column 0 across both rows. The splitter and the property grid
                // share column 1, with the splitter pinned to its left edge.
                Grid.SetRowSpan(this.DataGridModInfo, 2);
                Grid.SetColumn(this.DataGridModInfo, 0);
                Grid.SetColumnSpan(this.DataGridModInfo, 1);
                this.DataGridModInfo.Margin = new Thickness(0, 0, 2, 0);

                Grid.SetRow(this.gsModAndProperty, 0);
                Grid.SetRowSpan(this.gsModAndProperty, 2);
                Grid.SetColumn(this.gsModAndProperty, 1);
                Grid.SetColumnSpan(this.gsModAndProperty, 1);
                this.gsModAndProperty.Width = 3;
                // NaN resets the height to auto so the splitter stretches vertically. Each branch
                // resets every size the other branch sets, so repeated switching leaves no stale
                // values.
                this.gsModAndProperty.Height = double.NaN;
                this.gsModAndProperty.HorizontalAlignment = HorizontalAlignment.Left;
                this.gsModAndProperty.VerticalAlignment = VerticalAlignment.Stretch;

                Grid.SetRow(this.DataGridModNodeProperty, 0);
                Grid.SetRowSpan(this.DataGridModNodeProperty, 2);
                Grid.SetColumn(this.DataGridModNodeProperty, 1);
                Grid.SetColumnSpan(this.DataGridModNodeProperty, 1);
                // The 5-unit left margin keeps the property grid clear of the 3-wide splitter in
                // the same column.
                this.DataGridModNodeProperty.Margin = new Thickness(5, 0, 0, 0);
                this.DataGridModNodeProperty.MinWidth = 320;
                // Clears the 320 minimum height that the stacked layout sets.
                this.DataGridModNodeProperty.MinHeight = 0;


            }
            else
            {
                //上下布局
                Grid.SetRow(this.DataGridModInfo, 0);
                // The mod grid spans both columns in row 0. The splitter and the property grid
                // share row 1, with the splitter pinned to its top edge and 3 high.
                Grid.SetRowSpan(this.DataGridModInfo, 1);
                Grid.SetColumn(this.DataGridModInfo, 0);
                Grid.SetColumnSpan(this.DataGridModInfo, 2);
                this.DataGridModInfo.Margin = new Thickness(0, 0, 0, 2);

                Grid.SetRow(this.gsModAndProperty, 1);
                Grid.SetRowSpan(this.gsModAndProperty, 1);
                Grid.SetColumn(this.gsModAndProperty, 0);
                Grid.SetColumnSpan(this.gsModAndProperty, 2);
                this.gsModAndProperty.Width = double.NaN;
                this.gsModAndProperty.Height = 3;
                this.gsModAndProperty.HorizontalAlignment = HorizontalAlignment.Stretch;
                this.gsModAndProperty.VerticalAlignment = VerticalAlignment.Top;

                Grid.SetRow(this.DataGridModNodeProperty, 1);
                Grid.SetRowSpan(this.DataGridModNodeProperty, 1);
                Grid.SetColumn(this.DataGridModNodeProperty, 0);
                Grid.SetColumnSpan(this.DataGridModNodeProperty, 2);
                this.DataGridModNodeProperty.Margin = new Thickness(0, 5, 0, 0);
                // Clears the 320 minimum width left by the side-by-side layout, and the minimum
                // now applies to height instead.
                this.DataGridModNodeProperty.MinWidth = 0;
                this.DataGridModNodeProperty.MinHeight = 320;
            }
            // The base handler runs only after the children have been repositioned for the new
            // size.
            base.OnRenderSizeChanged(sizeInfo);
        }


    }
}
