using System;
using System.Windows.Forms;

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
        private void btRefresh_Click(object sender, EventArgs e)
        {

        }
    }
}
