/*
 * Defines a vertical drill element with a tool number and a red flag, both dependency properties
 * marked editable with localized labels, and it reports a fixed type name.
 */
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;

namespace DrillShowBoard
{
    /// <summary>
    /// VerticalDrill.xaml 的交互逻辑
    /// </summary>
    internal partial class VerticalDrill : DrillElement
    {
        /// <summary>
        /// Registered under the name Index, so it backs the Index override below; a new drill has
        /// tool number 1 until it is set.
        /// </summary>
        public static readonly DependencyProperty DrillNoProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(VerticalDrill), new PropertyMetadata(1));

        public static readonly DependencyProperty IsRedProperty =
            DependencyProperty.Register(
                "IsRed", typeof(bool), typeof(VerticalDrill), new PropertyMetadata(false));

        #region 构造函数

        public VerticalDrill()
        {
            this.InitializeComponent();
        }

        #endregion

        [EditableProperty("${LS:UI.DrillShowBoard.ToolNo, 刀号}")]
        //刀具编号
        public override int Index
        {
            get { return (int)GetValue(DrillNoProperty); }
            set { SetValue(DrillNoProperty, value); }
        }

        [EditableProperty("${LS:UI.DrillShowBoard.Color, 颜色}", "${LS:UI.DrillShowBoard.Red, 红色}")]
        //刀具颜色
        public bool IsRed
        {
            get { return (bool)GetValue(IsRedProperty); }
            set { SetValue(IsRedProperty, value); }
        }

        /// <summary>
        /// Returns a constant, so every VerticalDrill instance reports the same type name.
        /// </summary>
        public override string TypeName
        {
            get { return "VerticalDrill"; }
        }
    }
}
