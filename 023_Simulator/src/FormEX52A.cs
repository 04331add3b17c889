/*
 * Shows and edits the input and output state of a simulated EX52A terminal board, which is held in
 * the shared object Program.EX52A. Ticking the X checkboxes writes digital inputs into InPorts,
 * and moving the track bars writes 16-bit analog values into AIns1 and AIns2. A timer reads the
 * analog values, the digital outputs and the pipe counters back onto the form about three times a
 * second. The constructor must bind the X and Y arrays before the first UpdateUI call, because
 * UpdateUI indexes both arrays. Digital inputs are copied from the shared state to the checkboxes
 * only on that first call; after that the checkboxes drive InPorts.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;




namespace Simulator
{
    public class FormEX52A : System.Windows.Forms.Form
    {
        /// <summary>
        /// X[i] is the input checkbox whose name is "X" plus i as two digits; Y works the same way
        /// for output checkboxes.
        /// </summary>
        CheckBox[] X;
        CheckBox[] Y;

        public FormEX52A()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The array sizes come from the shared port arrays, so every index from 0 to n-1 needs
            // a matching control. The designer declares X00 to X27 (28 boxes) and Y00 to Y05 (6
            // boxes); if Find returns an empty array for a missing name, c[0] throws.
            int nIn = Program.EX52A.InPorts.Length;
            int nOut = Program.EX52A.OutPorts.Length;
            X = new CheckBox[nIn];
            Y = new CheckBox[nOut];

            for (int i = 0; i < nIn; i++)
            {
                // "{0:d2}" pads the index to two digits, so i = 3 gives "X03" and i = 12 gives
                // "X12". Find searches child controls because the boxes sit inside group boxes.
                string  s    = string.Format("X{0:d2}", i);
                Control[] c  = this.Controls.Find(s,true);
                X[i]         = (CheckBox)c[0];
            }

            for (int i = 0; i < nOut; i++)
            {
                string   s   = string.Format("Y{0:d2}",i);
                Control[] c  = this.Controls.Find(s,true);
                Y[i]         = (CheckBox)c[0];
            }

            // Passing true also copies InPorts into the X boxes. Any box whose state changes
            // raises CheckedChanged, which writes the same value back into InPorts.
            UpdateUI(true);

            // A Windows Forms timer raises Tick on the UI thread, so OnTimerTick can set control
            // properties directly.
            m_timerDevice = new Timer();
            m_timerDevice.Enabled = true;
            m_timerDevice.Interval = 333;

            m_timerDevice.Tick += new EventHandler(OnTimerTick);
        }

        void OnTimerTick(object sender, EventArgs e)
        {
            UpdateUI(false);
        }

        /// <summary>
        /// Only the AIn labels change here; the track bars are not moved. A value changed elsewhere
        /// shows as text while the slider stays in place. AIns1[0..3] feeds AIn0 to AIn3, and
        /// AIns2[0..3] feeds AIn4 to AIn7.
        /// </summary>
        void UpdateUI(bool first_time)
        {
            AIn0.Text = Program.EX52A.AIns1[0].ToString();
            AIn1.Text = Program.EX52A.AIns1[1].ToString();
            AIn2.Text = Program.EX52A.AIns1[2].ToString();
            AIn3.Text = Program.EX52A.AIns1[3].ToString();            

            AIn4.Text = Program.EX52A.AIns2[0].ToString();
            AIn5.Text = Program.EX52A.AIns2[1].ToString();
            AIn6.Text = Program.EX52A.AIns2[2].ToString();
            AIn7.Text = Program.EX52A.AIns2[3].ToString();

            for (int i = 0, n = Program.EX52A.OutPorts.Length; i < n; i++)
            {
                Y[i].Checked = Program.EX52A.OutPorts[i];
            }

            // Comm is ticked only when both pipes exist and report IsConnected. Its AutoCheck is
            // off, so only this line changes it.
            Comm.Checked = Program.EX52A.UpPort.m_WritePipe != null && Program.EX52A.UpPort.m_WritePipe.IsConnected && Program.EX52A.UpPort.m_ReadPipe != null && Program.EX52A.UpPort.m_ReadPipe.IsConnected;

            // The prefix is chosen in this order: null pipe, then connected, then disconnected.
            // "N0" adds group separators and no decimals, so 12345 shows as "12,345" under an
            // English culture. The down label uses the read pipe and its count; the up label uses
            // the write pipe and its count.
            labelNumofDownMessage.Text = (Program.EX52A.UpPort.m_ReadPipe  != null ? (Program.EX52A.UpPort.m_ReadPipe.IsConnected  ? "(连接) ":"(断开) "):"(无效) ")+Program.EX52A.UpPort.m_NumofReadMessage.ToString("N0");
            labelNumofUpMessage.Text = (Program.EX52A.UpPort.m_WritePipe != null ? (Program.EX52A.UpPort.m_WritePipe.IsConnected ? "(连接) " : "(断开) ") : "(无效) ") + Program.EX52A.UpPort.m_NumofWrittenMessage.ToString("N0");
            labelUpQueueLength.Text = Program.EX52A.UpPort.m_NumofWaittingMessage.ToString();

            // Later ticks skip this step so the timer does not overwrite the user's clicks on the
            // input boxes.
            if (first_time)
            {
                for (int i = 0, n = Program.EX52A.InPorts.Length; i < n; i++)
                {
                    X[i].Checked = Program.EX52A.InPorts[i];
                }
            }
        }


        private Timer m_timerDevice;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


   

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labelNumofDownMessage;
        private System.Windows.Forms.ToolStripStatusLabel labelNumofUpMessage;
        private System.Windows.Forms.ToolStripStatusLabel labelUpQueueLength;
        private System.Windows.Forms.CheckBox X04;
        private System.Windows.Forms.CheckBox X05;
        private System.Windows.Forms.CheckBox X00;
        private System.Windows.Forms.CheckBox X01;
        private System.Windows.Forms.CheckBox X02;
        private System.Windows.Forms.CheckBox X03;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox Comm;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox Y00;
        private System.Windows.Forms.CheckBox Y01;
        private System.Windows.Forms.CheckBox Y02;
        private System.Windows.Forms.CheckBox Y03;
        private System.Windows.Forms.CheckBox Y04;
        private System.Windows.Forms.CheckBox Y05;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TrackBar RrackBarAIn1;
        private System.Windows.Forms.Label AIn1;
        private System.Windows.Forms.TrackBar RrackBarAIn2;
        private System.Windows.Forms.Label AIn2;
        private System.Windows.Forms.TrackBar RrackBarAIn3;
        private System.Windows.Forms.Label AIn3;
        private System.Windows.Forms.TrackBar RrackBarAIn0;
        private System.Windows.Forms.Label AIn0;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TrackBar RrackBarAIn5;
        private System.Windows.Forms.Label AIn5;
        private System.Windows.Forms.TrackBar RrackBarAIn6;
        private System.Windows.Forms.Label AIn6;
        private System.Windows.Forms.TrackBar RrackBarAIn7;
        private System.Windows.Forms.Label AIn7;
        private System.Windows.Forms.TrackBar RrackBarAIn4;
        private System.Windows.Forms.Label AIn4;
        private System.Windows.Forms.CheckBox X18;
        private System.Windows.Forms.CheckBox X17;
        private System.Windows.Forms.CheckBox X16;
        private System.Windows.Forms.CheckBox X15;
        private System.Windows.Forms.CheckBox X14;
        private System.Windows.Forms.CheckBox X13;
        private System.Windows.Forms.CheckBox X12;
        private System.Windows.Forms.CheckBox X11;
        private System.Windows.Forms.CheckBox X10;
        private System.Windows.Forms.CheckBox X09;
        private System.Windows.Forms.CheckBox X08;
        private System.Windows.Forms.CheckBox X07;
        private System.Windows.Forms.CheckBox X06;
        private System.Windows.Forms.CheckBox X27;
        private System.Windows.Forms.CheckBox X26;
        private System.Windows.Forms.CheckBox X25;
        private System.Windows.Forms.CheckBox X24;
        private System.Windows.Forms.CheckBox X23;
        private System.Windows.Forms.CheckBox X22;
        private System.Windows.Forms.CheckBox X21;
        private System.Windows.Forms.CheckBox X20;
        private System.Windows.Forms.CheckBox X19;


        private void FormEX52A_Load(object sender, EventArgs e)
        {
        }

        private void trackBar4_Scroll(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared by every X checkbox. The port index comes from Text, not Name, with the first
        /// character dropped: "X07" gives 7. This requires each box's Text to keep that pattern, or
        /// int.Parse throws.
        /// </summary>
        private void InPort_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox sbox = (sender as CheckBox);

            int ipord = int.Parse(sbox.Text.Substring(1));

            Program.EX52A.InPorts[ipord] = sbox.Checked;
        }

        /// <summary>
        /// The sender is matched by the suffix of its name, for example "RrackBarAIn5" goes to
        /// AIns2[1]. Every suffix is distinct, so one branch at most fires. The designer sets each
        /// bar's range to 0–65535, so the ushort cast keeps the value unchanged.
        /// </summary>
        private void AIns_ValueChanged(object sender, EventArgs e)
        {
            TrackBar tmp = sender as TrackBar;
            
            if(tmp.Name.EndsWith("AIn0"))
            {
                Program.EX52A.AIns1[0] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn1"))
            {
                Program.EX52A.AIns1[1] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn2"))
            {
                Program.EX52A.AIns1[2] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn3"))
            {
                Program.EX52A.AIns1[3] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn4"))
            {
                Program.EX52A.AIns2[0] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn5"))
            {
                Program.EX52A.AIns2[1] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn6"))
            {
                Program.EX52A.AIns2[2] = (ushort)tmp.Value;
            }

            if (tmp.Name.EndsWith("AIn7"))
            {
                Program.EX52A.AIns2[3] = (ushort)tmp.Value;
            }
        }

        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not from
            // finalization; the base call then disposes the form's own handle and child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEX52A));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelNumofDownMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelNumofUpMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelUpQueueLength = new System.Windows.Forms.ToolStripStatusLabel();
            this.X04 = new System.Windows.Forms.CheckBox();
            this.X05 = new System.Windows.Forms.CheckBox();
            this.X00 = new System.Windows.Forms.CheckBox();
            this.X01 = new System.Windows.Forms.CheckBox();
            this.X02 = new System.Windows.Forms.CheckBox();
            this.X03 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.X27 = new System.Windows.Forms.CheckBox();
            this.X26 = new System.Windows.Forms.CheckBox();
            this.X25 = new System.Windows.Forms.CheckBox();
            this.X24 = new System.Windows.Forms.CheckBox();
            this.X23 = new System.Windows.Forms.CheckBox();
            this.X22 = new System.Windows.Forms.CheckBox();
            this.X21 = new System.Windows.Forms.CheckBox();
            this.X20 = new System.Windows.Forms.CheckBox();
            this.X19 = new System.Windows.Forms.CheckBox();
            this.X18 = new System.Windows.Forms.CheckBox();
            this.X17 = new System.Windows.Forms.CheckBox();
            this.X16 = new System.Windows.Forms.CheckBox();
            this.X15 = new System.Windows.Forms.CheckBox();
            this.X14 = new System.Windows.Forms.CheckBox();
            this.X13 = new System.Windows.Forms.CheckBox();
            this.X12 = new System.Windows.Forms.CheckBox();
            this.X11 = new System.Windows.Forms.CheckBox();
            this.X10 = new System.Windows.Forms.CheckBox();
            this.X09 = new System.Windows.Forms.CheckBox();
            this.X08 = new System.Windows.Forms.CheckBox();
            this.X07 = new System.Windows.Forms.CheckBox();
            this.X06 = new System.Windows.Forms.CheckBox();
            this.Comm = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Y01 = new System.Windows.Forms.CheckBox();
            this.Y02 = new System.Windows.Forms.CheckBox();
            this.Y03 = new System.Windows.Forms.CheckBox();
            this.Y04 = new System.Windows.Forms.CheckBox();
            this.Y05 = new System.Windows.Forms.CheckBox();
            this.Y00 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.RrackBarAIn1 = new System.Windows.Forms.TrackBar();
            this.AIn1 = new System.Windows.Forms.Label();
            this.RrackBarAIn2 = new System.Windows.Forms.TrackBar();
            this.AIn2 = new System.Windows.Forms.Label();
            this.RrackBarAIn3 = new System.Windows.Forms.TrackBar();
            this.AIn3 = new System.Windows.Forms.Label();
            this.RrackBarAIn0 = new System.Windows.Forms.TrackBar();
            this.AIn0 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.RrackBarAIn5 = new System.Windows.Forms.TrackBar();
            this.AIn5 = new System.Windows.Forms.Label();
            this.RrackBarAIn6 = new System.Windows.Forms.TrackBar();
            this.AIn6 = new System.Windows.Forms.Label();
            this.RrackBarAIn7 = new System.Windows.Forms.TrackBar();
            this.AIn7 = new System.Windows.Forms.Label();
            this.RrackBarAIn4 = new System.Windows.Forms.TrackBar();
            this.AIn4 = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn0)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn4)).BeginInit();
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
            this.statusStrip1.Location = new System.Drawing.Point(0, 469);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(635, 22);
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
            // X04
            // 
            this.X04.AutoSize = true;
            this.X04.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X04.Location = new System.Drawing.Point(112, 16);
            this.X04.Margin = new System.Windows.Forms.Padding(1);
            this.X04.Name = "X04";
            this.X04.Size = new System.Drawing.Size(27, 30);
            this.X04.TabIndex = 0;
            this.X04.Text = "X04";
            this.X04.UseVisualStyleBackColor = true;
            this.X04.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X05
            // 
            this.X05.AutoSize = true;
            this.X05.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X05.Location = new System.Drawing.Point(139, 16);
            this.X05.Margin = new System.Windows.Forms.Padding(1);
            this.X05.Name = "X05";
            this.X05.Size = new System.Drawing.Size(27, 30);
            this.X05.TabIndex = 0;
            this.X05.Text = "X05";
            this.X05.UseVisualStyleBackColor = true;
            this.X05.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X00
            // 
            this.X00.AutoSize = true;
            this.X00.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X00.Location = new System.Drawing.Point(4, 16);
            this.X00.Margin = new System.Windows.Forms.Padding(1);
            this.X00.Name = "X00";
            this.X00.Size = new System.Drawing.Size(27, 30);
            this.X00.TabIndex = 0;
            this.X00.Text = "X00";
            this.X00.UseVisualStyleBackColor = true;
            this.X00.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X01
            // 
            this.X01.AutoSize = true;
            this.X01.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X01.Location = new System.Drawing.Point(31, 16);
            this.X01.Margin = new System.Windows.Forms.Padding(1);
            this.X01.Name = "X01";
            this.X01.Size = new System.Drawing.Size(27, 30);
            this.X01.TabIndex = 0;
            this.X01.Text = "X01";
            this.X01.UseVisualStyleBackColor = true;
            this.X01.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X02
            // 
            this.X02.AutoSize = true;
            this.X02.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X02.Location = new System.Drawing.Point(58, 16);
            this.X02.Margin = new System.Windows.Forms.Padding(1);
            this.X02.Name = "X02";
            this.X02.Size = new System.Drawing.Size(27, 30);
            this.X02.TabIndex = 0;
            this.X02.Text = "X02";
            this.X02.UseVisualStyleBackColor = true;
            this.X02.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X03
            // 
            this.X03.AutoSize = true;
            this.X03.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X03.Location = new System.Drawing.Point(85, 16);
            this.X03.Margin = new System.Windows.Forms.Padding(1);
            this.X03.Name = "X03";
            this.X03.Size = new System.Drawing.Size(27, 30);
            this.X03.TabIndex = 0;
            this.X03.Text = "X03";
            this.X03.UseVisualStyleBackColor = true;
            this.X03.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 22F);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(23, 351);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 39);
            this.label2.TabIndex = 13;
            this.label2.Text = "EX52A";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.X27);
            this.groupBox4.Controls.Add(this.X26);
            this.groupBox4.Controls.Add(this.X25);
            this.groupBox4.Controls.Add(this.X24);
            this.groupBox4.Controls.Add(this.X23);
            this.groupBox4.Controls.Add(this.X22);
            this.groupBox4.Controls.Add(this.X21);
            this.groupBox4.Controls.Add(this.X20);
            this.groupBox4.Controls.Add(this.X19);
            this.groupBox4.Controls.Add(this.X18);
            this.groupBox4.Controls.Add(this.X17);
            this.groupBox4.Controls.Add(this.X16);
            this.groupBox4.Controls.Add(this.X15);
            this.groupBox4.Controls.Add(this.X14);
            this.groupBox4.Controls.Add(this.X13);
            this.groupBox4.Controls.Add(this.X12);
            this.groupBox4.Controls.Add(this.X11);
            this.groupBox4.Controls.Add(this.X10);
            this.groupBox4.Controls.Add(this.X09);
            this.groupBox4.Controls.Add(this.X08);
            this.groupBox4.Controls.Add(this.X07);
            this.groupBox4.Controls.Add(this.X06);
            this.groupBox4.Controls.Add(this.X05);
            this.groupBox4.Controls.Add(this.X04);
            this.groupBox4.Controls.Add(this.X03);
            this.groupBox4.Controls.Add(this.X02);
            this.groupBox4.Controls.Add(this.X01);
            this.groupBox4.Controls.Add(this.X00);
            this.groupBox4.Location = new System.Drawing.Point(9, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(555, 113);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "数字量输入";
            // 
            // X27
            // 
            this.X27.AutoSize = true;
            this.X27.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X27.Location = new System.Drawing.Point(222, 63);
            this.X27.Margin = new System.Windows.Forms.Padding(1);
            this.X27.Name = "X27";
            this.X27.Size = new System.Drawing.Size(27, 30);
            this.X27.TabIndex = 21;
            this.X27.Text = "X27";
            this.X27.UseVisualStyleBackColor = true;
            this.X27.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X26
            // 
            this.X26.AutoSize = true;
            this.X26.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X26.Location = new System.Drawing.Point(195, 63);
            this.X26.Margin = new System.Windows.Forms.Padding(1);
            this.X26.Name = "X26";
            this.X26.Size = new System.Drawing.Size(27, 30);
            this.X26.TabIndex = 22;
            this.X26.Text = "X26";
            this.X26.UseVisualStyleBackColor = true;
            this.X26.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X25
            // 
            this.X25.AutoSize = true;
            this.X25.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X25.Location = new System.Drawing.Point(168, 63);
            this.X25.Margin = new System.Windows.Forms.Padding(1);
            this.X25.Name = "X25";
            this.X25.Size = new System.Drawing.Size(27, 30);
            this.X25.TabIndex = 15;
            this.X25.Text = "X25";
            this.X25.UseVisualStyleBackColor = true;
            this.X25.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X24
            // 
            this.X24.AutoSize = true;
            this.X24.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X24.Location = new System.Drawing.Point(141, 63);
            this.X24.Margin = new System.Windows.Forms.Padding(1);
            this.X24.Name = "X24";
            this.X24.Size = new System.Drawing.Size(27, 30);
            this.X24.TabIndex = 16;
            this.X24.Text = "X24";
            this.X24.UseVisualStyleBackColor = true;
            this.X24.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X23
            // 
            this.X23.AutoSize = true;
            this.X23.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X23.Location = new System.Drawing.Point(114, 63);
            this.X23.Margin = new System.Windows.Forms.Padding(1);
            this.X23.Name = "X23";
            this.X23.Size = new System.Drawing.Size(27, 30);
            this.X23.TabIndex = 17;
            this.X23.Text = "X23";
            this.X23.UseVisualStyleBackColor = true;
            this.X23.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X22
            // 
            this.X22.AutoSize = true;
            this.X22.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X22.Location = new System.Drawing.Point(87, 63);
            this.X22.Margin = new System.Windows.Forms.Padding(1);
            this.X22.Name = "X22";
            this.X22.Size = new System.Drawing.Size(27, 30);
            this.X22.TabIndex = 18;
            this.X22.Text = "X22";
            this.X22.UseVisualStyleBackColor = true;
            this.X22.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X21
            // 
            this.X21.AutoSize = true;
            this.X21.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X21.Location = new System.Drawing.Point(60, 63);
            this.X21.Margin = new System.Windows.Forms.Padding(1);
            this.X21.Name = "X21";
            this.X21.Size = new System.Drawing.Size(27, 30);
            this.X21.TabIndex = 19;
            this.X21.Text = "X21";
            this.X21.UseVisualStyleBackColor = true;
            this.X21.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X20
            // 
            this.X20.AutoSize = true;
            this.X20.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X20.Location = new System.Drawing.Point(33, 63);
            this.X20.Margin = new System.Windows.Forms.Padding(1);
            this.X20.Name = "X20";
            this.X20.Size = new System.Drawing.Size(27, 30);
            this.X20.TabIndex = 20;
            this.X20.Text = "X20";
            this.X20.UseVisualStyleBackColor = true;
            this.X20.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X19
            // 
            this.X19.AutoSize = true;
            this.X19.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X19.Location = new System.Drawing.Point(4, 63);
            this.X19.Margin = new System.Windows.Forms.Padding(1);
            this.X19.Name = "X19";
            this.X19.Size = new System.Drawing.Size(27, 30);
            this.X19.TabIndex = 14;
            this.X19.Text = "X19";
            this.X19.UseVisualStyleBackColor = true;
            this.X19.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X18
            // 
            this.X18.AutoSize = true;
            this.X18.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X18.Location = new System.Drawing.Point(496, 16);
            this.X18.Margin = new System.Windows.Forms.Padding(1);
            this.X18.Name = "X18";
            this.X18.Size = new System.Drawing.Size(27, 30);
            this.X18.TabIndex = 8;
            this.X18.Text = "X18";
            this.X18.UseVisualStyleBackColor = true;
            this.X18.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X17
            // 
            this.X17.AutoSize = true;
            this.X17.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X17.Location = new System.Drawing.Point(469, 16);
            this.X17.Margin = new System.Windows.Forms.Padding(1);
            this.X17.Name = "X17";
            this.X17.Size = new System.Drawing.Size(27, 30);
            this.X17.TabIndex = 9;
            this.X17.Text = "X17";
            this.X17.UseVisualStyleBackColor = true;
            this.X17.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X16
            // 
            this.X16.AutoSize = true;
            this.X16.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X16.Location = new System.Drawing.Point(442, 16);
            this.X16.Margin = new System.Windows.Forms.Padding(1);
            this.X16.Name = "X16";
            this.X16.Size = new System.Drawing.Size(27, 30);
            this.X16.TabIndex = 10;
            this.X16.Text = "X16";
            this.X16.UseVisualStyleBackColor = true;
            this.X16.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X15
            // 
            this.X15.AutoSize = true;
            this.X15.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X15.Location = new System.Drawing.Point(415, 16);
            this.X15.Margin = new System.Windows.Forms.Padding(1);
            this.X15.Name = "X15";
            this.X15.Size = new System.Drawing.Size(27, 30);
            this.X15.TabIndex = 11;
            this.X15.Text = "X15";
            this.X15.UseVisualStyleBackColor = true;
            this.X15.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X14
            // 
            this.X14.AutoSize = true;
            this.X14.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X14.Location = new System.Drawing.Point(388, 16);
            this.X14.Margin = new System.Windows.Forms.Padding(1);
            this.X14.Name = "X14";
            this.X14.Size = new System.Drawing.Size(27, 30);
            this.X14.TabIndex = 12;
            this.X14.Text = "X14";
            this.X14.UseVisualStyleBackColor = true;
            this.X14.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X13
            // 
            this.X13.AutoSize = true;
            this.X13.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X13.Location = new System.Drawing.Point(361, 16);
            this.X13.Margin = new System.Windows.Forms.Padding(1);
            this.X13.Name = "X13";
            this.X13.Size = new System.Drawing.Size(27, 30);
            this.X13.TabIndex = 13;
            this.X13.Text = "X13";
            this.X13.UseVisualStyleBackColor = true;
            this.X13.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X12
            // 
            this.X12.AutoSize = true;
            this.X12.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X12.Location = new System.Drawing.Point(332, 16);
            this.X12.Margin = new System.Windows.Forms.Padding(1);
            this.X12.Name = "X12";
            this.X12.Size = new System.Drawing.Size(27, 30);
            this.X12.TabIndex = 7;
            this.X12.Text = "X12";
            this.X12.UseVisualStyleBackColor = true;
            this.X12.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X11
            // 
            this.X11.AutoSize = true;
            this.X11.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X11.Location = new System.Drawing.Point(303, 16);
            this.X11.Margin = new System.Windows.Forms.Padding(1);
            this.X11.Name = "X11";
            this.X11.Size = new System.Drawing.Size(27, 30);
            this.X11.TabIndex = 1;
            this.X11.Text = "X11";
            this.X11.UseVisualStyleBackColor = true;
            this.X11.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X10
            // 
            this.X10.AutoSize = true;
            this.X10.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X10.Location = new System.Drawing.Point(276, 16);
            this.X10.Margin = new System.Windows.Forms.Padding(1);
            this.X10.Name = "X10";
            this.X10.Size = new System.Drawing.Size(27, 30);
            this.X10.TabIndex = 2;
            this.X10.Text = "X10";
            this.X10.UseVisualStyleBackColor = true;
            this.X10.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X09
            // 
            this.X09.AutoSize = true;
            this.X09.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X09.Location = new System.Drawing.Point(249, 16);
            this.X09.Margin = new System.Windows.Forms.Padding(1);
            this.X09.Name = "X09";
            this.X09.Size = new System.Drawing.Size(27, 30);
            this.X09.TabIndex = 3;
            this.X09.Text = "X09";
            this.X09.UseVisualStyleBackColor = true;
            this.X09.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X08
            // 
            this.X08.AutoSize = true;
            this.X08.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X08.Location = new System.Drawing.Point(222, 16);
            this.X08.Margin = new System.Windows.Forms.Padding(1);
            this.X08.Name = "X08";
            this.X08.Size = new System.Drawing.Size(27, 30);
            this.X08.TabIndex = 4;
            this.X08.Text = "X08";
            this.X08.UseVisualStyleBackColor = true;
            this.X08.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X07
            // 
            this.X07.AutoSize = true;
            this.X07.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X07.Location = new System.Drawing.Point(195, 16);
            this.X07.Margin = new System.Windows.Forms.Padding(1);
            this.X07.Name = "X07";
            this.X07.Size = new System.Drawing.Size(27, 30);
            this.X07.TabIndex = 5;
            this.X07.Text = "X07";
            this.X07.UseVisualStyleBackColor = true;
            this.X07.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // X06
            // 
            this.X06.AutoSize = true;
            this.X06.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.X06.Location = new System.Drawing.Point(168, 16);
            this.X06.Margin = new System.Windows.Forms.Padding(1);
            this.X06.Name = "X06";
            this.X06.Size = new System.Drawing.Size(27, 30);
            this.X06.TabIndex = 6;
            this.X06.Text = "X06";
            this.X06.UseVisualStyleBackColor = true;
            this.X06.CheckedChanged += new System.EventHandler(this.InPort_CheckedChanged);
            // 
            // Comm
            // 
            this.Comm.AutoCheck = false;
            this.Comm.AutoSize = true;
            this.Comm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Comm.Location = new System.Drawing.Point(137, 371);
            this.Comm.Name = "Comm";
            this.Comm.Size = new System.Drawing.Size(46, 16);
            this.Comm.TabIndex = 15;
            this.Comm.Text = "通讯";
            this.Comm.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Y01);
            this.groupBox1.Controls.Add(this.Y02);
            this.groupBox1.Controls.Add(this.Y03);
            this.groupBox1.Controls.Add(this.Y04);
            this.groupBox1.Controls.Add(this.Y05);
            this.groupBox1.Controls.Add(this.Y00);
            this.groupBox1.Location = new System.Drawing.Point(9, 403);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(173, 52);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "数字量输出";
            // 
            // Y01
            // 
            this.Y01.AutoCheck = false;
            this.Y01.AutoSize = true;
            this.Y01.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y01.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y01.Location = new System.Drawing.Point(31, 16);
            this.Y01.Name = "Y01";
            this.Y01.Size = new System.Drawing.Size(27, 28);
            this.Y01.TabIndex = 25;
            this.Y01.Text = "Y01";
            this.Y01.UseVisualStyleBackColor = true;
            // 
            // Y02
            // 
            this.Y02.AutoCheck = false;
            this.Y02.AutoSize = true;
            this.Y02.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y02.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y02.Location = new System.Drawing.Point(58, 16);
            this.Y02.Name = "Y02";
            this.Y02.Size = new System.Drawing.Size(27, 28);
            this.Y02.TabIndex = 24;
            this.Y02.Text = "Y02";
            this.Y02.UseVisualStyleBackColor = true;
            // 
            // Y03
            // 
            this.Y03.AutoCheck = false;
            this.Y03.AutoSize = true;
            this.Y03.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y03.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y03.Location = new System.Drawing.Point(85, 16);
            this.Y03.Name = "Y03";
            this.Y03.Size = new System.Drawing.Size(27, 28);
            this.Y03.TabIndex = 24;
            this.Y03.Text = "Y03";
            this.Y03.UseVisualStyleBackColor = true;
            // 
            // Y04
            // 
            this.Y04.AutoCheck = false;
            this.Y04.AutoSize = true;
            this.Y04.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y04.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y04.Location = new System.Drawing.Point(112, 16);
            this.Y04.Name = "Y04";
            this.Y04.Size = new System.Drawing.Size(27, 28);
            this.Y04.TabIndex = 6;
            this.Y04.Text = "Y04";
            this.Y04.UseVisualStyleBackColor = true;
            // 
            // Y05
            // 
            this.Y05.AutoCheck = false;
            this.Y05.AutoSize = true;
            this.Y05.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y05.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y05.Location = new System.Drawing.Point(139, 16);
            this.Y05.Name = "Y05";
            this.Y05.Size = new System.Drawing.Size(27, 28);
            this.Y05.TabIndex = 23;
            this.Y05.Text = "Y05";
            this.Y05.UseVisualStyleBackColor = true;
            // 
            // Y00
            // 
            this.Y00.AutoCheck = false;
            this.Y00.AutoSize = true;
            this.Y00.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Y00.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Y00.Location = new System.Drawing.Point(4, 16);
            this.Y00.Margin = new System.Windows.Forms.Padding(1);
            this.Y00.Name = "Y00";
            this.Y00.Size = new System.Drawing.Size(27, 28);
            this.Y00.TabIndex = 0;
            this.Y00.Text = "Y00";
            this.Y00.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.RrackBarAIn1);
            this.groupBox2.Controls.Add(this.AIn1);
            this.groupBox2.Controls.Add(this.RrackBarAIn2);
            this.groupBox2.Controls.Add(this.AIn2);
            this.groupBox2.Controls.Add(this.RrackBarAIn3);
            this.groupBox2.Controls.Add(this.AIn3);
            this.groupBox2.Controls.Add(this.RrackBarAIn0);
            this.groupBox2.Controls.Add(this.AIn0);
            this.groupBox2.Location = new System.Drawing.Point(9, 131);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(555, 84);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "电位器模拟量输入";
            // 
            // RrackBarAIn1
            // 
            this.RrackBarAIn1.LargeChange = 5000;
            this.RrackBarAIn1.Location = new System.Drawing.Point(146, 16);
            this.RrackBarAIn1.Maximum = 65535;
            this.RrackBarAIn1.Name = "RrackBarAIn1";
            this.RrackBarAIn1.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn1.TabIndex = 17;
            this.RrackBarAIn1.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn1
            // 
            this.AIn1.Location = new System.Drawing.Point(227, 59);
            this.AIn1.Name = "AIn1";
            this.AIn1.Size = new System.Drawing.Size(48, 20);
            this.AIn1.TabIndex = 18;
            this.AIn1.Text = "0x1234";
            this.AIn1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn1.UseMnemonic = false;
            // 
            // RrackBarAIn2
            // 
            this.RrackBarAIn2.LargeChange = 5000;
            this.RrackBarAIn2.Location = new System.Drawing.Point(283, 16);
            this.RrackBarAIn2.Maximum = 65535;
            this.RrackBarAIn2.Name = "RrackBarAIn2";
            this.RrackBarAIn2.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn2.TabIndex = 15;
            this.RrackBarAIn2.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn2
            // 
            this.AIn2.Location = new System.Drawing.Point(364, 59);
            this.AIn2.Name = "AIn2";
            this.AIn2.Size = new System.Drawing.Size(48, 20);
            this.AIn2.TabIndex = 16;
            this.AIn2.Text = "0x1234";
            this.AIn2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn2.UseMnemonic = false;
            // 
            // RrackBarAIn3
            // 
            this.RrackBarAIn3.LargeChange = 5000;
            this.RrackBarAIn3.Location = new System.Drawing.Point(420, 16);
            this.RrackBarAIn3.Maximum = 65535;
            this.RrackBarAIn3.Name = "RrackBarAIn3";
            this.RrackBarAIn3.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn3.TabIndex = 13;
            this.RrackBarAIn3.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn3
            // 
            this.AIn3.Location = new System.Drawing.Point(501, 59);
            this.AIn3.Name = "AIn3";
            this.AIn3.Size = new System.Drawing.Size(48, 20);
            this.AIn3.TabIndex = 14;
            this.AIn3.Text = "0x1234";
            this.AIn3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn3.UseMnemonic = false;
            // 
            // RrackBarAIn0
            // 
            this.RrackBarAIn0.LargeChange = 5000;
            this.RrackBarAIn0.Location = new System.Drawing.Point(11, 16);
            this.RrackBarAIn0.Maximum = 65535;
            this.RrackBarAIn0.Name = "RrackBarAIn0";
            this.RrackBarAIn0.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn0.TabIndex = 11;
            this.RrackBarAIn0.Scroll += new System.EventHandler(this.trackBar4_Scroll);
            this.RrackBarAIn0.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn0
            // 
            this.AIn0.Location = new System.Drawing.Point(92, 59);
            this.AIn0.Name = "AIn0";
            this.AIn0.Size = new System.Drawing.Size(48, 20);
            this.AIn0.TabIndex = 12;
            this.AIn0.Text = "0x1234";
            this.AIn0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn0.UseMnemonic = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.RrackBarAIn5);
            this.groupBox3.Controls.Add(this.AIn5);
            this.groupBox3.Controls.Add(this.RrackBarAIn6);
            this.groupBox3.Controls.Add(this.AIn6);
            this.groupBox3.Controls.Add(this.RrackBarAIn7);
            this.groupBox3.Controls.Add(this.AIn7);
            this.groupBox3.Controls.Add(this.RrackBarAIn4);
            this.groupBox3.Controls.Add(this.AIn4);
            this.groupBox3.Location = new System.Drawing.Point(9, 244);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(555, 84);
            this.groupBox3.TabIndex = 19;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "通用模拟量输入";
            // 
            // RrackBarAIn5
            // 
            this.RrackBarAIn5.LargeChange = 5000;
            this.RrackBarAIn5.Location = new System.Drawing.Point(146, 16);
            this.RrackBarAIn5.Maximum = 65535;
            this.RrackBarAIn5.Name = "RrackBarAIn5";
            this.RrackBarAIn5.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn5.TabIndex = 17;
            this.RrackBarAIn5.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn5
            // 
            this.AIn5.Location = new System.Drawing.Point(227, 59);
            this.AIn5.Name = "AIn5";
            this.AIn5.Size = new System.Drawing.Size(48, 20);
            this.AIn5.TabIndex = 18;
            this.AIn5.Text = "0x1234";
            this.AIn5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn5.UseMnemonic = false;
            // 
            // RrackBarAIn6
            // 
            this.RrackBarAIn6.LargeChange = 5000;
            this.RrackBarAIn6.Location = new System.Drawing.Point(283, 16);
            this.RrackBarAIn6.Maximum = 65535;
            this.RrackBarAIn6.Name = "RrackBarAIn6";
            this.RrackBarAIn6.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn6.TabIndex = 15;
            this.RrackBarAIn6.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn6
            // 
            this.AIn6.Location = new System.Drawing.Point(364, 59);
            this.AIn6.Name = "AIn6";
            this.AIn6.Size = new System.Drawing.Size(48, 20);
            this.AIn6.TabIndex = 16;
            this.AIn6.Text = "0x1234";
            this.AIn6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn6.UseMnemonic = false;
            // 
            // RrackBarAIn7
            // 
            this.RrackBarAIn7.LargeChange = 5000;
            this.RrackBarAIn7.Location = new System.Drawing.Point(420, 16);
            this.RrackBarAIn7.Maximum = 65535;
            this.RrackBarAIn7.Name = "RrackBarAIn7";
            this.RrackBarAIn7.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn7.TabIndex = 13;
            this.RrackBarAIn7.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn7
            // 
            this.AIn7.Location = new System.Drawing.Point(501, 59);
            this.AIn7.Name = "AIn7";
            this.AIn7.Size = new System.Drawing.Size(48, 20);
            this.AIn7.TabIndex = 14;
            this.AIn7.Text = "0x1234";
            this.AIn7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn7.UseMnemonic = false;
            // 
            // RrackBarAIn4
            // 
            this.RrackBarAIn4.LargeChange = 5000;
            this.RrackBarAIn4.Location = new System.Drawing.Point(11, 16);
            this.RrackBarAIn4.Maximum = 65535;
            this.RrackBarAIn4.Name = "RrackBarAIn4";
            this.RrackBarAIn4.Size = new System.Drawing.Size(131, 45);
            this.RrackBarAIn4.TabIndex = 11;
            this.RrackBarAIn4.ValueChanged += new System.EventHandler(this.AIns_ValueChanged);
            // 
            // AIn4
            // 
            this.AIn4.Location = new System.Drawing.Point(92, 59);
            this.AIn4.Name = "AIn4";
            this.AIn4.Size = new System.Drawing.Size(48, 20);
            this.AIn4.TabIndex = 12;
            this.AIn4.Text = "0x1234";
            this.AIn4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AIn4.UseMnemonic = false;
            // 
            // FormEX52A
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 491);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Comm);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormEX52A";
            this.Text = "端子板EX52A仿真器";
            this.Load += new System.EventHandler(this.FormEX52A_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn0)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RrackBarAIn4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
