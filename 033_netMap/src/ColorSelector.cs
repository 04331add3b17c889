using System;
using System.Drawing;
using System.Windows.Forms;

namespace netMap
{
    /// <summary>
    /// 颜色选择控件: 选中的颜色在 Color 中, 标签显示其名字
    /// </summary>
    public class ColorSelector : UserControl
    {
        private readonly Label label;
        private Color color;

        public ColorSelector()
        {
            label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            label.Click += (s, e) =>
            {
                using (var dlg = new ColorDialog { Color = Color })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Color = dlg.Color;
            };
            Controls.Add(label);
        }

        public bool Activated { get; set; }

        public bool IsDataPoint { get; set; }

        public KnownColor KnownColor
        {
            get { return color.IsKnownColor ? color.ToKnownColor() : 0; }
            set { Color = Color.FromKnownColor(value); }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                ResetLabel();
            }
        }

        /// <summary>
        /// 按当前颜色重设标签
        /// </summary>
        public void ResetLabel()
        {
            label.BackColor = color;
            label.Text = color.IsNamedColor ? color.Name : string.Format("{0},{1},{2}", color.R, color.G, color.B);
        }
    }
}
