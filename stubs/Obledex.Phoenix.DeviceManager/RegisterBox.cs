// Stand-in for Obledex.Phoenix.DeviceManager's RegisterBox (the host's registration dialog, not available): the dialog
// window only, its size and place on the screen; nothing can be registered through it.
using System.Drawing;
using System.Windows.Forms;

namespace Obledex.Phoenix.DeviceManager
{
    /// <summary>The host's registration dialog, shown centred on the screen.</summary>
    public class RegisterBox : Form
    {
        public RegisterBox()
        {
            Text = "Register";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 260);
        }
    }
}
