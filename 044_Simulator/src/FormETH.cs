/*
 * Builds a window with one tab per configured EXIO board, but only when the controller name is
 * "LD21E". Each tab has editable input check boxes whose clicks write straight into that board's
 * InPorts, and read-only output check boxes that a 333 ms timer refreshes from OutPorts. Each tick
 * also shows whether the up port's read and write pipes exist and are connected, along with
 * message counts and queue length in the status strip. InitializeComponent must run first because
 * it creates the tab control the pages go into, and the control arrays are sized by
 * Program.lambda.EXIOs.Count when the form is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Simulator
{
    public class FormETH : Form
    {
        /// <summary>
        /// Drives the periodic UI refresh; it is started at the end of the constructor, after the
        /// tabs exist.
        /// </summary>
        private readonly Timer m_timerDevice;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private StatusStrip statusStrip1;
       
        private ToolStripStatusLabel labelNumofDownMessage;
        private ToolStripStatusLabel labelNumofUpMessage;
        private ToolStripStatusLabel labelUpQueueLength;
        /// <summary>
        /// Per-board communication indicator, checked only when both pipes exist and are connected.
        /// </summary>
        private CheckBox[] Comm ;
        private Label[] Lables;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel3;
        /// <summary>
        /// Per-board panels for inputs (1) and outputs (2); each panel's Name holds the board index
        /// as text.
        /// </summary>
        FlowLayoutPanel[] flowLayoutPanel1;
        FlowLayoutPanel[] flowLayoutPanel2;
        private Label label1;
        private Label label3;

        /// <summary>
        /// Check box grids indexed [board, port], filled by name lookup after the boxes are
        /// created; 224 matches the port count per board.
        /// </summary>
        CheckBox[,] X = new CheckBox[Program.lambda.EXIOs.Count, 224];
        CheckBox[,] Y = new CheckBox[Program.lambda.EXIOs.Count, 224];
        private TabControl tabControl1;

        public FormETH(int numberOfTabpages)
        {
            
            this.InitializeComponent();
            Comm = new CheckBox[Program.lambda.EXIOs.Count];
            Lables = new Label[Program.lambda.EXIOs.Count];
            flowLayoutPanel1 = new FlowLayoutPanel[Program.lambda.EXIOs.Count];
            flowLayoutPanel2 = new FlowLayoutPanel[Program.lambda.EXIOs.Count];
            // The loop index reads both ExioCtrl and EXIOs, so numberOfTabpages must not exceed
            // either count; boards beyond it get no tab and keep null panels, which UpdateUI
            // skips.
            for (int i = 0; i < numberOfTabpages; i++)
            {
                if (Program.lambda.cinfo.ControllerName == "LD21E")
                {
                    TabPage tabPage = new TabPage(string.Format("{0}地址{1}", Program.lambda.cinfo.ExioCtrl[i].ExioName, Program.lambda.cinfo.ExioCtrl[i].SlaveAddr));
                    // Port counts per board kind: Ec4P20dExio shows 16 inputs and 16 outputs and
                    // sends 16 / 8 = 2 input bytes; ETH shows 224 of each and sends 28; any other
                    // name still shows 224 of each but sends no input frames, since InPortsLength
                    // is 0.
                    int nx = 224, ny = 224;
                    switch (Program.lambda.cinfo.ExioCtrl[i].ExioName)
                    {
                        
                        case "Ec4P20dExio":
                            nx = 16;
                            Program.lambda.EXIOs[i].InPortsLength = nx / 8;
                            ny = 16;
                            break;
                        case "ETH":
                            Program.lambda.EXIOs[i].InPortsLength = nx / 8;
                            break;
                        default:
                            Program.lambda.EXIOs[i].InPortsLength = 0;
                            break;
                    }
                    // Not user-clickable; UpdateUI sets it from the pipe state.
                    CheckBox c = new CheckBox
                    {
                        AutoCheck = false,
                        AutoSize = true,
                        FlatStyle = FlatStyle.Popup,
                        Location = new System.Drawing.Point(124, 374),
                        Name = "Comm",
                        Size = new System.Drawing.Size(46, 16),
                        TabIndex = 15,
                        Text = "通讯",
                        UseVisualStyleBackColor = true
                    };
                    Comm[i] = c;
                    Label l = new Label
                    {
                        Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))),
                        ForeColor = System.Drawing.Color.SteelBlue,
                        Location = new System.Drawing.Point(6, 363),
                        Name = string.Format("labelEXIO{0}", i),
                        Size = new System.Drawing.Size(112, 39),
                        TabIndex = 13,
                        Text = Program.lambda.cinfo.ExioCtrl[i].ExioName??"",
                        TextAlign = System.Drawing.ContentAlignment.BottomLeft
                    };
                    Lables[i] = l;
                    // The panel name is the board index, which InPort_CheckedChanged parses from
                    // the check box's Parent to route a click to the right board, so it must stay
                    // a plain number.
                    FlowLayoutPanel f1 = new FlowLayoutPanel
                    {
                        Location = new System.Drawing.Point(19, 58),
                        Name = string.Format("{0}", i),
                        Size = new System.Drawing.Size(1045, 305),
                        TabIndex = 16
                    };
                    flowLayoutPanel1[i] = f1;
                    FlowLayoutPanel f2 = new FlowLayoutPanel
                    {
                        Location = new System.Drawing.Point(20, 422),
                        Name = string.Format("{0}", i),
                        Size = new System.Drawing.Size(1045, 299),
                        TabIndex = 17
                    };
                    flowLayoutPanel2[i] = f2;

                    for (int j = 0; j < nx; j++)
                    {
                        CheckBox ch1 = new CheckBox();
                        // Names run X00 to X99, then X100 onward, so the text after the letter is
                        // always the port number.
                        string ss1 = j < 100 ? "X" + j.ToString("D2") : "X" + j.ToString("D3");
                        ch1.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
                        ch1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                        ch1.Name = ss1;
                        ch1.Text = ss1;
                        ch1.Size = new System.Drawing.Size(33, 33);
                        ch1.Margin = new Padding(1);
                        ch1.UseVisualStyleBackColor = true;

                        // Only inputs get a handler; the output boxes below have AutoCheck off, so
                        // clicks don't change them.
                        ch1.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
                        flowLayoutPanel1[i].Controls.Add(ch1);
                    }
                    tabPage.Controls.Add(flowLayoutPanel1[i]);
                    tabPage.Controls.Add(Comm[i]);
                    tabPage.Controls.Add(Lables[i]);


                    for (int j = 0; j < ny; j++)
                    {
                        CheckBox ch1 = new CheckBox();
                        string ss1 = j < 100 ? "Y" + j.ToString("D2") : "Y" + j.ToString("D3");
                        ch1.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
                        ch1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                        ch1.Name = ss1;
                        ch1.Text = ss1;
                        ch1.Size = new System.Drawing.Size(33, 33);
                        ch1.Margin = new Padding(1);
                        ch1.UseVisualStyleBackColor = true;
                        ch1.AutoCheck = false;
                        flowLayoutPanel2[i].Controls.Add(ch1);
                    }
                    tabPage.Controls.Add(flowLayoutPanel2[i]);
                    // Looks each box up again by name; "X{0:d2}" gives the same names as above,
                    // e.g. 5 gives X05 and 123 gives X123, so temp[0] is the box just made.
                    for (int j = 0; j < nx; j++)
                    {
                        string tempname=string.Format("X{0:d2}" , j);
                        Control[] temp=flowLayoutPanel1[i].Controls.Find(tempname, true);
                        X[i,j]=(CheckBox)temp[0];
                    }
                    for (int j = 0; j < ny; j++)
                    {
                        string tempname=string.Format("Y{0:d2}",j);
                        Control[] temp=flowLayoutPanel2[i].Controls.Find(tempname, true);
                        Y[i,j]=(CheckBox)temp[0];
                    }
                  
                    tabControl1.TabPages.Add(tabPage);
                }
            }
            // Copies the boards' current InPorts into the input boxes once; setting Checked fires
            // InPort_CheckedChanged, which only writes the same value back.
            UpdateUI(true);
            // Each tick calls UpdateUI(false), about three times a second, so outputs and status
            // follow the boards while the input boxes stay under user control.
            m_timerDevice = new Timer
            {
                Enabled = true,
                Interval = 333
            };
            m_timerDevice.Tick += OnTimerTick;
        }
        private void InPort_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox tpb = sender as CheckBox;
            // A box named X05 yields port 5, and the parent panel's name gives the board index;
            // the value lands in InPorts, which the board's next input-map frame packs.
            int index = Int32.Parse(tpb.Text.Substring(1));
            Program.lambda.EXIOs[Int32.Parse(tpb.Parent.Name)].InPorts[index] = tpb.Checked;
        }
        private void OnTimerTick(Object sender, EventArgs e)
        {
            UpdateUI(false);
        }

        private void UpdateUI(bool first_time)
        {
            for (int i = 0; i < Program.lambda.EXIOs.Count; i++)
            {
                // Loops over the panel's own control count, which equals ny, so only filled Y
                // cells are read; boards without a tab have null panels and are skipped.
                for (int j = 0; flowLayoutPanel2[i] != null && j < flowLayoutPanel2[i].Controls.Count; j++)
                {
                    Y[i,j].Checked = Program.lambda.EXIOs[i].OutPorts[j];
                }
            }
            for (int i = 0; i < Program.lambda.EXIOs.Count; i++)
            {
                    // 可写管道存在， 并且是连接的状态
                    if (Comm[i] != null) Comm[i].Checked = Program.lambda.UpPort.m_WritePipe != null
                                      && Program.lambda.UpPort.m_WritePipe.IsConnected
                                      && Program.lambda.UpPort.m_ReadPipe != null
                                      && Program.lambda.UpPort.m_ReadPipe.IsConnected;
            }

            // The prefix shows the read pipe as missing, connected or disconnected, followed by
            // its message count with group separators.
            labelNumofDownMessage.Text = (Program.lambda.UpPort.m_ReadPipe == null ? "(无效) " :
                                          Program.lambda.UpPort.m_ReadPipe.IsConnected ? "(连接) " : "(断开) ")
                                         + Program.lambda.UpPort.m_NumofReadMessage.ToString("N0");

            // 可写管道存在 并且 是连接状态
            labelNumofUpMessage.Text = (Program.lambda.UpPort.m_WritePipe == null ? "(无效) " :
                                        Program.lambda.UpPort.m_WritePipe.IsConnected ? "(连接) " : "(断开) ")
                                       + Program.lambda.UpPort.m_NumofWrittenMessage.ToString("N0");

            // Number of messages waiting in the local upload queue.
            labelUpQueueLength.Text = Program.lambda.UpPort.m_NumofWaittingMessage.ToString();
            // Inputs are copied only on the first call, so the timer never overwrites what the
            // user has ticked.
            if (first_time)
            {
                for (int i = 0; i < Program.lambda.EXIOs.Count; i++)
                {
                    for (int j = 0; flowLayoutPanel1[i] != null && j < flowLayoutPanel1[i].Controls.Count; j++)
                    {
                        X[i, j].Checked = Program.lambda.EXIOs[i].InPorts[j];
                    }
                }
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer components only when disposing is true and they were created,
            // then lets the base form release its own resources.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormETH));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelNumofDownMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelNumofUpMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelUpQueueLength = new System.Windows.Forms.ToolStripStatusLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Font = new System.Drawing.Font("宋体", 9F);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2,
            this.labelNumofDownMessage,
            this.toolStripStatusLabel1,
            this.labelNumofUpMessage,
            this.toolStripStatusLabel3,
            this.labelUpQueueLength});
            this.statusStrip1.Location = new System.Drawing.Point(0, 779);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1075, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(59, 17);
            this.toolStripStatusLabel2.Text = "下传数据:";
            // 
            // labelNumofDownMessage
            // 
            this.labelNumofDownMessage.AutoSize = false;
            this.labelNumofDownMessage.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.labelNumofDownMessage.Name = "labelNumofDownMessage";
            this.labelNumofDownMessage.Size = new System.Drawing.Size(100, 17);
            this.labelNumofDownMessage.Text = "0";
            this.labelNumofDownMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(59, 17);
            this.toolStripStatusLabel1.Text = "上传数据:";
            // 
            // labelNumofUpMessage
            // 
            this.labelNumofUpMessage.AutoSize = false;
            this.labelNumofUpMessage.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.labelNumofUpMessage.Name = "labelNumofUpMessage";
            this.labelNumofUpMessage.Size = new System.Drawing.Size(100, 17);
            this.labelNumofUpMessage.Text = "0";
            this.labelNumofUpMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(107, 17);
            this.toolStripStatusLabel3.Text = "本地上传队列长度:";
            // 
            // labelUpQueueLength
            // 
            this.labelUpQueueLength.AutoSize = false;
            this.labelUpQueueLength.Name = "labelUpQueueLength";
            this.labelUpQueueLength.Size = new System.Drawing.Size(62, 17);
            this.labelUpQueueLength.Text = "0";
            this.labelUpQueueLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "数字量输入";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 391);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "数字量输出";
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1063, 751);
            this.tabControl1.TabIndex = 0;
            // 
            // FormETH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1075, 801);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormETH";
            this.Text = "端子板ETH仿真器";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
