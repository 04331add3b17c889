namespace NcStudioSvc.Diagnostics
{
    partial class TocsDiagnosisForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btRefresh = new System.Windows.Forms.Button();
            this.tvTocs = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // btRefresh
            // 
            this.btRefresh.Location = new System.Drawing.Point(335, 13);
            this.btRefresh.Name = "btRefresh";
            this.btRefresh.Size = new System.Drawing.Size(75, 23);
            this.btRefresh.TabIndex = 1;
            this.btRefresh.Text = "刷新";
            this.btRefresh.UseVisualStyleBackColor = true;
            this.btRefresh.Click += new System.EventHandler(this.btRefresh_Click);
            // 
            // tvTocs
            // 
            this.tvTocs.Location = new System.Drawing.Point(12, 12);
            this.tvTocs.Name = "tvTocs";
            this.tvTocs.Size = new System.Drawing.Size(317, 260);
            this.tvTocs.TabIndex = 2;
            // 
            // TocsDiagnosisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 284);
            this.Controls.Add(this.tvTocs);
            this.Controls.Add(this.btRefresh);
            this.Name = "TocsDiagnosisForm";
            this.Text = "TocsDiagnosisForm";
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Button btRefresh;
        private System.Windows.Forms.TreeView tvTocs;
    }
}
