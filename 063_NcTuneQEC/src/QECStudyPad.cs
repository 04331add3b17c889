/*
 * Workbench pad that builds its NcTuneQECStudy view lazily on first access and reuses it; if
 * construction throws, it logs a warning and returns null, and the next access tries again.
 */
using System;
using ICSharpCode.SharpDevelop.Workbench;
using Obledex.Phoenix.LogService;

namespace NcTune.QEC
{
    public class QECStudyPad : AbstractPadContent
    {
        private NcTuneQECStudy view;
        public override object Control
        {
            get
            {
                try {
                    if (view == null)
                    {
                        view = new NcTuneQECStudy();
                    }
                    return view;
                }
                catch (Exception e) {
                    Log.Warning("循圆学习界面构建失败！" + e.Message);
                    return null;
                }
            }
        }
    }
}
