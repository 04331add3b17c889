/*
 * A templated WPF control that shows a port reference as a controller name, a controller index and
 * a port name. It works these out from Text and TopologyNodes through one shared converter.
 * OnApplyTemplate finds the named template parts and draws them once. After that, any change to
 * Text, ShowMode or TopologyNodes redraws the parts through the same Update path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// 端口显示
    /// </summary>
    public class PortTextBlock : Control
    {
        /// <summary>
        /// The control's template must supply TextBlocks with these two names and an Image with the
        /// third, because OnApplyTemplate looks them up by these keys.
        /// </summary>
        public const string PART_ControllerName = "PART_ControllerName";
        public const string PART_PortName = "PART_PortName";
        public const string PART_ControllerIndex = "PART_ControllerIndex";

        static PortTextBlock()
        {
            // The template is the style of Themes/Generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PortTextBlock), new FrameworkPropertyMetadata(typeof(PortTextBlock)));
        }

        #region Fields
        private TextBlock _controllerName;
        private TextBlock _portName;
        private Image _controllerIndex;
        /// <summary>
        /// Static, so every PortTextBlock uses this single converter instance.
        /// </summary>
        private static HardwareAndPortShowNameConverter _hardwareAndPortShowNameConverter = new HardwareAndPortShowNameConverter();
        #endregion

        #region Properties
        #region DependencyProperty:Text
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                typeof(string),
                typeof(PortTextBlock),
                new PropertyMetadata("", PortTextBlock_PropertyChangedCallBack));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// All three dependency properties share this callback.
        /// </summary>
        private static void PortTextBlock_PropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var i = (PortTextBlock)d;
            // Before the template is applied the parts are still null, so the update is skipped.
            // OnApplyTemplate calls Update itself, so values set earlier are still shown.
            if (i._controllerName == null)
            {
                return;
            }
            i.Update();
        }
        #endregion

        #region DependencyProperty:ShowMode
        public static readonly DependencyProperty ShowModeProperty =
            DependencyProperty.Register("ShowMode",
            typeof(int),
            typeof(PortTextBlock),
            new PropertyMetadata(0, PortTextBlock_PropertyChangedCallBack));
        /// <summary>
        /// 显示模式
        /// </summary>
        public int ShowMode
        {
            get { return (int)GetValue(ShowModeProperty); }
            set { SetValue(ShowModeProperty, value); }
        }
        #endregion

        #region DependencyProperty:TopologyNodes
        public static readonly DependencyProperty TopologyNodesProperty =
            DependencyProperty.Register("TopologyNodes", 
                typeof(IEnumerable<ITopologyNode>),
                typeof(PortTextBlock), 
                new PropertyMetadata(null, PortTextBlock_PropertyChangedCallBack));
        public IEnumerable<ITopologyNode> TopologyNodes
        {
            get { return (IEnumerable<ITopologyNode>)GetValue(TopologyNodesProperty); }
            set { SetValue(TopologyNodesProperty, value); }
        }
        #endregion
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _controllerName = GetTemplateChild(PART_ControllerName) as TextBlock;
            _portName = GetTemplateChild(PART_PortName) as TextBlock;
            _controllerIndex = GetTemplateChild(PART_ControllerIndex) as Image;

            Update();
        }

        private void Update()
        {
            // The nodes are copied into an array for the converter, or passed as null when
            // TopologyNodes is null. The tuple holds the controller name, the numeric index and
            // the port name.
            var (controllerName, controllerIndex, portName) = _hardwareAndPortShowNameConverter.GetShowName(Text, TopologyNodes?.ToArray());
            // Only ShowMode 1 hides the controller parts and shows the port name alone. Every
            // other value, including the default 0, shows all three.
            if (ShowMode == 1)
            {
                _controllerName.Text = "";
                _controllerIndex.Tag = "";
                _portName.Text = portName;
            }
            else
            {
                _controllerName.Text = controllerName;
                // An index of 0 gives an empty tag, while 3 gives the string "3".
                _controllerIndex.Tag = controllerIndex == 0 ? "" : controllerIndex.ToString();
                _portName.Text = portName;
            }
        }
    }
}
