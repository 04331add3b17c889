/*
 * Hides the navigation bar that sits first inside InnerFMenu and puts the control's own LeftButton
 * and RightButton in its place. Each button's Visibility is bound one-way to the matching
 * PART_Left or PART_Right element of the hidden bar's template, so the buttons show and hide as
 * the bar's arrows would. Clicks are passed to InnerFMenu through its GoBack and GoNext flags. All
 * of this setup runs in the Loaded handler, where the bar's template can be searched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.UI.Interactions.Controls;

namespace UISource
{
    /// <summary>
    /// FMenu.xaml 的交互逻辑
    /// </summary>
    public partial class FMenu : UserControl
    {
        /// <summary>
        /// Assigned only in the Loaded handler, so it is null before loading and stays null in
        /// designer mode.
        /// </summary>
        protected Obledex.Phoenix.UI.Interactions.Controls.NavigateBar InnerNavigateBar;
        public FMenu()
        {
            InitializeComponent();
            
            InnerFMenu.Loaded += InnerFMenu_Loaded;
        }

        protected void InnerFMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer the handler returns early, so the bar stays visible and no bindings
            // are made.
            if (UIFrames.IsInDesignerMode)
            {
                return;
            }
            // Precondition: the first child of InnerFMenu must be a NavigateBar, because the lines
            // below dereference this value directly.
            InnerNavigateBar = InnerFMenu.Children[0] as Obledex.Phoenix.UI.Interactions.Controls.NavigateBar;//导航
            //去掉头部导航栏
            InnerFMenu.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Auto);
            InnerNavigateBar.Visibility = System.Windows.Visibility.Collapsed;

            // FindName looks inside the bar's applied template, scoped to the bar, for the element
            // named PART_Left.
            FrameworkElement PART_Left = InnerNavigateBar.Template.FindName("PART_Left", InnerNavigateBar) as FrameworkElement;
            // The one-way binding means LeftButton follows PART_Left's Visibility, but setting
            // LeftButton's Visibility never changes the bar.
            Binding bindLefVisibility = new Binding() { Source = PART_Left, Path = new PropertyPath("Visibility"), Mode = BindingMode.OneWay };
            LeftButton.SetBinding(Button.VisibilityProperty, bindLefVisibility);

            FrameworkElement PART_Right = InnerNavigateBar.Template.FindName("PART_Right", InnerNavigateBar) as FrameworkElement;
            Binding bindRightVisibility = new Binding() { Source = PART_Right, Path = new PropertyPath("Visibility"), Mode = BindingMode.OneWay };
            RightButton.SetBinding(Button.VisibilityProperty, bindRightVisibility);
        }

        private void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting the flag to true asks the menu to step back; it is set, not toggled, on
            // every click.
            this.InnerFMenu.GoBack = true;
        }

        private void RightButton_Click(object sender, RoutedEventArgs e)
        {
            this.InnerFMenu.GoNext = true;
        }
    }
}
