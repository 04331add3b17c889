using System.Drawing;
using System.Windows.Forms;

namespace netMap
{
    /// <summary>
    /// 自定义消息框: a message and a title, optionally topmost, placed as asked.
    /// </summary>
    public class frmCustomMsgBox : Form
    {
        public enum StartPositionEnum
        {
            CenterScreen,
            CenterParent,
            Manual
        }

        public frmCustomMsgBox(string message, string title, bool showOkButton, StartPositionEnum startPosition, bool TopMost = false)
        {
            Text = title;
            this.TopMost = TopMost;
            // Any value other than CenterScreen or CenterParent maps to FormStartPosition.Manual,
            // which leaves the form at its Location.
            StartPosition = startPosition == StartPositionEnum.CenterScreen ? FormStartPosition.CenterScreen
                : startPosition == StartPositionEnum.CenterParent ? FormStartPosition.CenterParent : FormStartPosition.Manual;
            ClientSize = new Size(360, 120);
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            if (showOkButton)
            {
                // The OK DialogResult closes the form when it is shown with ShowDialog; the Click
                // handler also closes it when it is shown with Show.
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                ok.Click += (s, e) => Close();
                Controls.Add(ok);
                // Enter presses OK.
                AcceptButton = ok;
            }
        }
    }
}
