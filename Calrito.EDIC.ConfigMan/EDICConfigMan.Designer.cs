namespace Calrito.EDIC.ConfigMan
{
    partial class EDICConfigMan
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required Layout variables.
        /// </summary>
        private System.Windows.Forms.SplitContainer VerticalLayoutSc;
        private System.Windows.Forms.SplitContainer HorizontalLayoutSc;
        private System.Windows.Forms.PictureBox LogoPic;
        private System.Windows.Forms.Label DialogInformationLbl;
        private System.Windows.Forms.Panel ConfigManBasePan;
        private System.Windows.Forms.ImageList ConfigMan8BitImageLst;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.Button FinishBtn;
        private System.Windows.Forms.Button CancelCloseBtn;
        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.Button ResetBtn;
        private Calrito.EDIC.ConfigCtls.ConfigBaseCtl ConfigCtl;
        private Calrito.EDIC.ConfigCtls.EDICListCtl EdicListCtl;

        private System.Windows.Forms.PictureBox Device4pic;
        private System.Windows.Forms.PictureBox Device6pic;
        private System.Windows.Forms.PictureBox Device5pic;
        private System.Windows.Forms.PictureBox Device3pic;
        private System.Windows.Forms.PictureBox Device2pic;
        private System.Windows.Forms.PictureBox Device1pic;
        private System.Windows.Forms.PictureBox IndicatorPic;
        private System.Windows.Forms.ToolTip DeviceToolTip;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EDICConfigMan));
            this.VerticalLayoutSc = new System.Windows.Forms.SplitContainer();
            this.HorizontalLayoutSc = new System.Windows.Forms.SplitContainer();
            this.DialogInformationLbl = new System.Windows.Forms.Label();
            this.Device6pic = new System.Windows.Forms.PictureBox();
            this.IndicatorPic = new System.Windows.Forms.PictureBox();
            this.Device1pic = new System.Windows.Forms.PictureBox();
            this.Device5pic = new System.Windows.Forms.PictureBox();
            this.Device3pic = new System.Windows.Forms.PictureBox();
            this.Device2pic = new System.Windows.Forms.PictureBox();
            this.Device4pic = new System.Windows.Forms.PictureBox();
            this.LogoPic = new System.Windows.Forms.PictureBox();
            this.ConfigManBasePan = new System.Windows.Forms.Panel();
            this.ConfigMan8BitImageLst = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.FinishBtn = new System.Windows.Forms.Button();
            this.CancelCloseBtn = new System.Windows.Forms.Button();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.ResetBtn = new System.Windows.Forms.Button();
            this.DeviceToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.VerticalLayoutSc.Panel1.SuspendLayout();
            this.VerticalLayoutSc.Panel2.SuspendLayout();
            this.VerticalLayoutSc.SuspendLayout();
            this.HorizontalLayoutSc.Panel1.SuspendLayout();
            this.HorizontalLayoutSc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Device6pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndicatorPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device1pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device5pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device3pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device2pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device4pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPic)).BeginInit();
            this.ConfigManBasePan.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // VerticalLayoutSc
            // 
            this.VerticalLayoutSc.BackColor = System.Drawing.Color.White;
            this.VerticalLayoutSc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VerticalLayoutSc.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.VerticalLayoutSc.IsSplitterFixed = true;
            this.VerticalLayoutSc.Location = new System.Drawing.Point(0, 0);
            this.VerticalLayoutSc.Margin = new System.Windows.Forms.Padding(0);
            this.VerticalLayoutSc.Name = "VerticalLayoutSc";
            // 
            // VerticalLayoutSc.Panel1
            // 
            this.VerticalLayoutSc.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(207)))), ((int)(((byte)(215)))));
            this.VerticalLayoutSc.Panel1.Controls.Add(this.HorizontalLayoutSc);
            this.VerticalLayoutSc.Panel1MinSize = 564;
            // 
            // VerticalLayoutSc.Panel2
            // 
            this.VerticalLayoutSc.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(157)))), ((int)(((byte)(173)))));
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device6pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.IndicatorPic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device1pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device5pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device3pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device2pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.Device4pic);
            this.VerticalLayoutSc.Panel2.Controls.Add(this.LogoPic);
            this.VerticalLayoutSc.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalLayoutSc_Panel2_Paint);
            this.VerticalLayoutSc.Panel2MinSize = 110;
            this.VerticalLayoutSc.Size = new System.Drawing.Size(698, 470);
            this.VerticalLayoutSc.SplitterDistance = 564;
            this.VerticalLayoutSc.SplitterWidth = 10;
            this.VerticalLayoutSc.TabIndex = 4;
            this.VerticalLayoutSc.TabStop = false;
            // 
            // HorizontalLayoutSc
            // 
            this.HorizontalLayoutSc.BackColor = System.Drawing.Color.White;
            this.HorizontalLayoutSc.CausesValidation = false;
            this.HorizontalLayoutSc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HorizontalLayoutSc.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.HorizontalLayoutSc.IsSplitterFixed = true;
            this.HorizontalLayoutSc.Location = new System.Drawing.Point(0, 0);
            this.HorizontalLayoutSc.Name = "HorizontalLayoutSc";
            this.HorizontalLayoutSc.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // HorizontalLayoutSc.Panel1
            // 
            this.HorizontalLayoutSc.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(233)))), ((int)(((byte)(236)))));
            this.HorizontalLayoutSc.Panel1.Controls.Add(this.DialogInformationLbl);
            // 
            // HorizontalLayoutSc.Panel2
            // 
            this.HorizontalLayoutSc.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(182)))), ((int)(((byte)(194)))));
            this.HorizontalLayoutSc.Panel2.ForeColor = System.Drawing.Color.Black;
            this.HorizontalLayoutSc.Size = new System.Drawing.Size(564, 470);
            this.HorizontalLayoutSc.SplitterDistance = 75;
            this.HorizontalLayoutSc.SplitterWidth = 10;
            this.HorizontalLayoutSc.TabIndex = 5;
            this.HorizontalLayoutSc.TabStop = false;
            // 
            // DialogInformationLbl
            // 
            this.DialogInformationLbl.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Italic);
            this.DialogInformationLbl.ForeColor = System.Drawing.Color.Black;
            this.DialogInformationLbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DialogInformationLbl.Location = new System.Drawing.Point(3, 21);
            this.DialogInformationLbl.Name = "DialogInformationLbl";
            this.DialogInformationLbl.Size = new System.Drawing.Size(558, 43);
            this.DialogInformationLbl.TabIndex = 0;
            this.DialogInformationLbl.Text = "Calrito EDIC Configuration Manager";
            this.DialogInformationLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Device6pic
            // 
            this.Device6pic.AccessibleDescription = "EDICcard2";
            this.Device6pic.AccessibleName = "Device Image 5";
            this.Device6pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device6pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.EDICcard2_Freigestellt_mit_Rand_100px_hoch;
            this.Device6pic.Location = new System.Drawing.Point(14, 330);
            this.Device6pic.Name = "Device6pic";
            this.Device6pic.Size = new System.Drawing.Size(100, 56);
            this.Device6pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device6pic.TabIndex = 5;
            this.Device6pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device6pic, "EDICcard2");
            this.Device6pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // IndicatorPic
            // 
            this.IndicatorPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IndicatorPic.Location = new System.Drawing.Point(26, 349);
            this.IndicatorPic.Name = "IndicatorPic";
            this.IndicatorPic.Size = new System.Drawing.Size(100, 50);
            this.IndicatorPic.TabIndex = 8;
            this.IndicatorPic.TabStop = false;
            // 
            // Device1pic
            // 
            this.Device1pic.AccessibleDescription = "EDICwlan";
            this.Device1pic.AccessibleName = "Device Image 2";
            this.Device1pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device1pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.EDICwlan_Freigestellt_mit_Rand_100px_hoch;
            this.Device1pic.Location = new System.Drawing.Point(14, 20);
            this.Device1pic.Name = "Device1pic";
            this.Device1pic.Size = new System.Drawing.Size(100, 56);
            this.Device1pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device1pic.TabIndex = 6;
            this.Device1pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device1pic, "EDICwlan");
            this.Device1pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // Device5pic
            // 
            this.Device5pic.AccessibleDescription = "EDICpci";
            this.Device5pic.AccessibleName = "Device Image 4";
            this.Device5pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device5pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.EDICpci_Freigestellt_mit_Rand_100px_hoch;
            this.Device5pic.Location = new System.Drawing.Point(14, 268);
            this.Device5pic.Name = "Device5pic";
            this.Device5pic.Size = new System.Drawing.Size(100, 56);
            this.Device5pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device5pic.TabIndex = 4;
            this.Device5pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device5pic, "EDICpci");
            this.Device5pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // Device3pic
            // 
            this.Device3pic.AccessibleDescription = "EDICusb";
            this.Device3pic.AccessibleName = "Device Image 3";
            this.Device3pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device3pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.EDICusb_Freigestellt_mit_Rand_100px_hoch;
            this.Device3pic.Location = new System.Drawing.Point(14, 144);
            this.Device3pic.Name = "Device3pic";
            this.Device3pic.Padding = new System.Windows.Forms.Padding(10);
            this.Device3pic.Size = new System.Drawing.Size(100, 56);
            this.Device3pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device3pic.TabIndex = 3;
            this.Device3pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device3pic, "EDICusb");
            this.Device3pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // Device2pic
            // 
            this.Device2pic.AccessibleDescription = "VAS 5054 / VAS 5055";
            this.Device2pic.AccessibleName = "Device Image 2";
            this.Device2pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device2pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.VAS505X_Freigestellt_mit_Rand_100px_hoch;
            this.Device2pic.Location = new System.Drawing.Point(14, 82);
            this.Device2pic.Name = "Device2pic";
            this.Device2pic.Size = new System.Drawing.Size(100, 56);
            this.Device2pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device2pic.TabIndex = 2;
            this.Device2pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device2pic, "VAS 5054/5055");
            this.Device2pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // Device4pic
            // 
            this.Device4pic.AccessibleDescription = "EDICblue";
            this.Device4pic.AccessibleName = "Device Image 1";
            this.Device4pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Device4pic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.EDICblue_Freigestellt_mit_Rand_100px_hoch;
            this.Device4pic.Location = new System.Drawing.Point(14, 206);
            this.Device4pic.Name = "Device4pic";
            this.Device4pic.Size = new System.Drawing.Size(100, 56);
            this.Device4pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Device4pic.TabIndex = 1;
            this.Device4pic.TabStop = false;
            this.DeviceToolTip.SetToolTip(this.Device4pic, "EDICblue");
            this.Device4pic.Click += new System.EventHandler(this.DeviceImage_Click);
            // 
            // LogoPic
            // 
            this.LogoPic.AccessibleDescription = "The vendor of this product is Calrito (www.calrito.example)";
            this.LogoPic.AccessibleName = "Company Name";
            this.LogoPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LogoPic.Image = global::Calrito.EDIC.ConfigMan.Properties.Resources.SOF_AE_Logo_weiss_100x51px_transparent;
            this.LogoPic.Location = new System.Drawing.Point(14, 406);
            this.LogoPic.Name = "LogoPic";
            this.LogoPic.Size = new System.Drawing.Size(100, 56);
            this.LogoPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LogoPic.TabIndex = 0;
            this.LogoPic.TabStop = false;
            // 
            // ConfigManBasePan
            // 
            this.ConfigManBasePan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConfigManBasePan.AutoSize = true;
            this.ConfigManBasePan.Controls.Add(this.VerticalLayoutSc);
            this.ConfigManBasePan.Location = new System.Drawing.Point(0, 0);
            this.ConfigManBasePan.Name = "ConfigManBasePan";
            this.ConfigManBasePan.Size = new System.Drawing.Size(698, 470);
            this.ConfigManBasePan.TabIndex = 1;
            // 
            // ConfigMan8BitImageLst
            // 
            this.ConfigMan8BitImageLst.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ConfigMan8BitImageLst.ImageSize = new System.Drawing.Size(16, 16);
            this.ConfigMan8BitImageLst.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3});
            this.statusStrip1.Location = new System.Drawing.Point(0, 471);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(698, 55);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "ConfigManSts";
            this.statusStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip1_Paint);
            this.statusStrip1.Resize += new System.EventHandler(this.statusStrip1_Resize);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(10, 50);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.AutoSize = false;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(473, 50);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.AutoSize = false;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(200, 50);
            // 
            // FinishBtn
            // 
            this.FinishBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.FinishBtn.Font = new System.Drawing.Font("Arial", 14.25F);
            this.FinishBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FinishBtn.Location = new System.Drawing.Point(486, 476);
            this.FinishBtn.Name = "FinishBtn";
            this.FinishBtn.Size = new System.Drawing.Size(96, 40);
            this.FinishBtn.TabIndex = 1;
            this.FinishBtn.Text = "Finish";
            this.FinishBtn.UseMnemonic = false;
            this.FinishBtn.UseVisualStyleBackColor = true;
            this.FinishBtn.Click += new System.EventHandler(this.FinishBtn_Click);
            // 
            // CancelCloseBtn
            // 
            this.CancelCloseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelCloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelCloseBtn.Font = new System.Drawing.Font("Arial", 14.25F);
            this.CancelCloseBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.CancelCloseBtn.Location = new System.Drawing.Point(588, 476);
            this.CancelCloseBtn.Name = "CancelCloseBtn";
            this.CancelCloseBtn.Size = new System.Drawing.Size(96, 40);
            this.CancelCloseBtn.TabIndex = 3;
            this.CancelCloseBtn.Text = "Cancel";
            this.CancelCloseBtn.UseVisualStyleBackColor = true;
            this.CancelCloseBtn.Click += new System.EventHandler(this.CancelCloseBtn_Click);
            // 
            // ApplyBtn
            // 
            this.ApplyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyBtn.Font = new System.Drawing.Font("Arial", 14.25F);
            this.ApplyBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ApplyBtn.Location = new System.Drawing.Point(384, 476);
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.Size = new System.Drawing.Size(96, 40);
            this.ApplyBtn.TabIndex = 1;
            this.ApplyBtn.Text = "Apply";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // ResetBtn
            // 
            this.ResetBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ResetBtn.Font = new System.Drawing.Font("Arial", 14.25F);
            this.ResetBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ResetBtn.Location = new System.Drawing.Point(208, 476);
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.Size = new System.Drawing.Size(170, 40);
            this.ResetBtn.TabIndex = 1;
            this.ResetBtn.Text = "Reset to Default";
            this.ResetBtn.UseVisualStyleBackColor = true;
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // DeviceToolTip
            // 
            this.DeviceToolTip.AutoPopDelay = 5000;
            this.DeviceToolTip.InitialDelay = 1000;
            this.DeviceToolTip.IsBalloon = true;
            this.DeviceToolTip.ReshowDelay = 100;
            // 
            // EDICConfigMan
            // 
            this.AcceptButton = this.ApplyBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelCloseBtn;
            this.ClientSize = new System.Drawing.Size(698, 526);
            this.Controls.Add(this.CancelCloseBtn);
            this.Controls.Add(this.FinishBtn);
            this.Controls.Add(this.ApplyBtn);
            this.Controls.Add(this.ResetBtn);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.ConfigManBasePan);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximumSize = new System.Drawing.Size(1024, 560);
            this.MinimumSize = new System.Drawing.Size(706, 560);
            this.Name = "EDICConfigMan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calrito EDIC Configuration Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigManForm_FormClosing);
            this.Load += new System.EventHandler(this.ConfigManForm_Load);
            this.Shown += new System.EventHandler(this.ConfigManForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EDICConfigMan_KeyDown);
            this.Resize += new System.EventHandler(this.ConfigManForm_Resize);
            this.VerticalLayoutSc.Panel1.ResumeLayout(false);
            this.VerticalLayoutSc.Panel2.ResumeLayout(false);
            this.VerticalLayoutSc.ResumeLayout(false);
            this.HorizontalLayoutSc.Panel1.ResumeLayout(false);
            this.HorizontalLayoutSc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Device6pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndicatorPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device1pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device5pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device3pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device2pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Device4pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPic)).EndInit();
            this.ConfigManBasePan.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
