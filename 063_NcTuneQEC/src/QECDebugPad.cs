/*
 * Workbench pad that builds its QECDebug view on first access and returns the same instance
 * afterwards. If construction throws, the message is logged as a warning and null is returned, so
 * the next access tries again.
 */
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Workbench;
using Obledex.Phoenix.LogService;

namespace NcTune.QEC
{
    public class QECDebugPad : AbstractPadContent
    {
        private QECDebug view;

        public override object Control
        {
            get
            {
                try
                {
                    if (view == null)
                    {
                        view = new QECDebug();
                    }

                    return view;
                }
                catch(System.Exception ex)
                {
                    Log.Warning("循圆调试界面构建失败！" + ex.Message);
                    return null;
                }
            }
        }
    }
}
