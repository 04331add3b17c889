namespace NcStudioSvc.Diagnostics
{
    partial class PhoenixDataDiagnosticsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhoenixDataDiagnosticsForm));
            this.cmdBox = new System.Windows.Forms.TextBox();
            this.diagResult = new System.Windows.Forms.TextBox();
            this.btnExecute = new System.Windows.Forms.Button();
            this.tvGPath = new System.Windows.Forms.TreeView();
            this.btRefresh = new System.Windows.Forms.Button();
            this.btTarget = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdBox
            // 
            this.cmdBox.Font = new System.Drawing.Font("SimSun", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmdBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdBox.Location = new System.Drawing.Point(12, 23);
            this.cmdBox.Name = "cmdBox";
            this.cmdBox.Size = new System.Drawing.Size(273, 30);
            this.cmdBox.TabIndex = 0;
            this.cmdBox.WordWrap = false;
            this.cmdBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CmdBox_KeyDown);
            // 
            // diagResult
            // 
            this.diagResult.Location = new System.Drawing.Point(12, 59);
            this.diagResult.Multiline = true;
            this.diagResult.Name = "diagResult";
            this.diagResult.ReadOnly = true;
            this.diagResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.diagResult.Size = new System.Drawing.Size(273, 507);
            this.diagResult.TabIndex = 1;
            // 
            // btnExecute
            // 
            this.btnExecute.Location = new System.Drawing.Point(291, 23);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(75, 23);
            this.btnExecute.TabIndex = 2;
            this.btnExecute.Text = "执行";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.ExecuteCmd_Click);
            // 
            // tvGPath
            // 
            this.tvGPath.Location = new System.Drawing.Point(291, 59);
            this.tvGPath.Name = "tvGPath";
            this.tvGPath.Size = new System.Drawing.Size(714, 507);
            this.tvGPath.TabIndex = 3;
            // 
            // btRefresh
            // 
            this.btRefresh.Location = new System.Drawing.Point(930, 23);
            this.btRefresh.Name = "btRefresh";
            this.btRefresh.Size = new System.Drawing.Size(75, 23);
            this.btRefresh.TabIndex = 4;
            this.btRefresh.Text = "刷新";
            this.btRefresh.UseVisualStyleBackColor = true;
            this.btRefresh.Click += new System.EventHandler(this.btRefresh_Click);
            // 
            // btTarget
            // 
            this.btTarget.Location = new System.Drawing.Point(378, 23);
            this.btTarget.Name = "btTarget";
            this.btTarget.Size = new System.Drawing.Size(75, 23);
            this.btTarget.TabIndex = 5;
            this.btTarget.Text = "CallTarget";
            this.btTarget.UseVisualStyleBackColor = true;
            this.btTarget.Click += new System.EventHandler(this.btTarget_Click);
            // 
            // PhoenixDataDiagnosticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1017, 578);
            this.Controls.Add(this.btTarget);
            this.Controls.Add(this.btRefresh);
            this.Controls.Add(this.tvGPath);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.diagResult);
            this.Controls.Add(this.cmdBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PhoenixDataDiagnosticsForm";
            this.Text = "寻址诊断";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox cmdBox;
        private System.Windows.Forms.TextBox diagResult;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.TreeView tvGPath;
        private System.Windows.Forms.Button btRefresh;
        private System.Windows.Forms.Button btTarget;
    }
}
