using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obledex.Phoenix.Framework;

namespace NcStudioSvc.Diagnostics
{
    /// <summary>
    /// 同步轴诊断窗口
    /// </summary>
    public partial class TocsDiagnosisForm : Form
    {
        /// <summary>
        /// 窗口初始化
        /// </summary>
        public TocsDiagnosisForm()
        {
            // Builds the tree view and the refresh button declared in the designer file.
            InitializeComponent();
        }
        /// <summary>
        /// The resource formats a Toc carries (script, target, program, toc, zua and plc files).
        /// </summary>
        private static readonly string[] formats = new[] { "lua", "target", "ncprog", "toc", "zua", "plc" };

        /// <summary>
        /// Rebuilds the tree from the runtime's Tocs: one node per Toc, under it one node per format
        /// that it has, under that its files.
        /// </summary>
        private void btRefresh_Click(object sender, EventArgs e)
        {
            tvTocs.Nodes.Clear();
            object tocs;
            if (!Phoenix.TryGetObject("#Tocs", out tocs) || !(tocs is IEnumerable<IToc>))
            {
                return;
            }
            foreach (IToc toc in (IEnumerable<IToc>)tocs)
            {
                var tn = tvTocs.Nodes.Add(toc.Name);
                foreach (var format in formats)
                {
                    if (toc.GetResourcesCount(format) == 0)
                    {
                        continue;
                    }
                    var fn = tn.Nodes.Add(format);
                    foreach (var file in toc.GetResources(format))
                    {
                        fn.Nodes.Add(file);
                    }
                }
            }
        }
    }
}
