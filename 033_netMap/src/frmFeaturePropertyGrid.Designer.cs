namespace netMap
{
    partial class frmFeaturePropertyGrid
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGrid_FeatureAttr = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid_FeatureAttr
            // 
            this.propertyGrid_FeatureAttr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid_FeatureAttr.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.propertyGrid_FeatureAttr.LineColor = System.Drawing.SystemColors.ActiveBorder;
            this.propertyGrid_FeatureAttr.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid_FeatureAttr.Name = "propertyGrid_FeatureAttr";
            this.propertyGrid_FeatureAttr.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid_FeatureAttr.Size = new System.Drawing.Size(415, 455);
            this.propertyGrid_FeatureAttr.TabIndex = 3;
            // 
            // frmFeaturePropertyGrid
            // 
            this.ClientSize = new System.Drawing.Size(415, 455);
            this.Controls.Add(this.propertyGrid_FeatureAttr);
            this.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmFeaturePropertyGrid";
            this.Text = "属性表";
            this.Load += new System.EventHandler(this.frmFeaturePropertyGrid_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PropertyGrid propertyGrid_FeatureAttr;
    }
}
