namespace BarcodeReader
{
    partial class FrmMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.label_allcounts = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.Btn_Mode = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label_leftTime = new System.Windows.Forms.Label();
            this.label_barcode = new System.Windows.Forms.Label();
            this.pictureBox_preview = new System.Windows.Forms.PictureBox();
            this.vedio_display = new AForge.Controls.VideoSourcePlayer();
            this.pictureBox_display = new System.Windows.Forms.PictureBox();
            this.tsbTakePhoto = new System.Windows.Forms.Button();
            this.pictureBox_hide = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.linkLabel_scaner = new System.Windows.Forms.LinkLabel();
            this.linkLabel_vedio = new System.Windows.Forms.LinkLabel();
            this.Btn_set = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.Btn_scan = new System.Windows.Forms.Button();
            this.listView_history = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_preview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_display)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_hide)).BeginInit();
            this.SuspendLayout();
            // 
            // label_allcounts
            // 
            this.label_allcounts.AutoSize = true;
            this.label_allcounts.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_allcounts.ForeColor = System.Drawing.Color.Maroon;
            this.label_allcounts.Location = new System.Drawing.Point(755, 712);
            this.label_allcounts.Name = "label_allcounts";
            this.label_allcounts.Size = new System.Drawing.Size(29, 31);
            this.label_allcounts.TabIndex = 80;
            this.label_allcounts.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(711, 717);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 22);
            this.label1.TabIndex = 79;
            this.label1.Text = "数量";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(200)))), ((int)(((byte)(60)))));
            this.panel2.Controls.Add(this.Btn_Mode);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label_leftTime);
            this.panel2.Controls.Add(this.label_barcode);
            this.panel2.Location = new System.Drawing.Point(-1, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1010, 60);
            this.panel2.TabIndex = 190;
            // 
            // Btn_Mode
            // 
            this.Btn_Mode.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Bold);
            this.Btn_Mode.Location = new System.Drawing.Point(502, 5);
            this.Btn_Mode.Name = "Btn_Mode";
            this.Btn_Mode.Size = new System.Drawing.Size(202, 50);
            this.Btn_Mode.TabIndex = 83;
            this.Btn_Mode.Text = "打包模式";
            this.Btn_Mode.UseVisualStyleBackColor = true;
            this.Btn_Mode.Click += new System.EventHandler(this.Btn_Mode_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 28F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(110)))), ((int)(((byte)(230)))));
            this.label2.Location = new System.Drawing.Point(766, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 50);
            this.label2.TabIndex = 81;
            this.label2.Text = "倒计时";
            // 
            // label_leftTime
            // 
            this.label_leftTime.AutoSize = true;
            this.label_leftTime.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Bold);
            this.label_leftTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label_leftTime.Location = new System.Drawing.Point(913, 11);
            this.label_leftTime.Name = "label_leftTime";
            this.label_leftTime.Size = new System.Drawing.Size(38, 42);
            this.label_leftTime.TabIndex = 82;
            this.label_leftTime.Text = "0";
            // 
            // label_barcode
            // 
            this.label_barcode.AutoSize = true;
            this.label_barcode.BackColor = System.Drawing.Color.Transparent;
            this.label_barcode.Font = new System.Drawing.Font("微软雅黑", 28F, System.Drawing.FontStyle.Bold);
            this.label_barcode.ForeColor = System.Drawing.Color.White;
            this.label_barcode.Location = new System.Drawing.Point(11, 5);
            this.label_barcode.Name = "label_barcode";
            this.label_barcode.Size = new System.Drawing.Size(226, 50);
            this.label_barcode.TabIndex = 55;
            this.label_barcode.Text = "------------";
            // 
            // pictureBox_preview
            // 
            this.pictureBox_preview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_preview.BackgroundImage")));
            this.pictureBox_preview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox_preview.Location = new System.Drawing.Point(706, 66);
            this.pictureBox_preview.Name = "pictureBox_preview";
            this.pictureBox_preview.Size = new System.Drawing.Size(300, 252);
            this.pictureBox_preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_preview.TabIndex = 204;
            this.pictureBox_preview.TabStop = false;
            // 
            // vedio_display
            // 
            this.vedio_display.Location = new System.Drawing.Point(1, 66);
            this.vedio_display.Name = "vedio_display";
            this.vedio_display.Size = new System.Drawing.Size(704, 639);
            this.vedio_display.TabIndex = 206;
            this.vedio_display.Text = "videoSourcePlayer1";
            this.vedio_display.VideoSource = null;
            // 
            // pictureBox_display
            // 
            this.pictureBox_display.Location = new System.Drawing.Point(501, 68);
            this.pictureBox_display.Name = "pictureBox_display";
            this.pictureBox_display.Size = new System.Drawing.Size(200, 150);
            this.pictureBox_display.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_display.TabIndex = 207;
            this.pictureBox_display.TabStop = false;
            // 
            // tsbTakePhoto
            // 
            this.tsbTakePhoto.BackColor = System.Drawing.SystemColors.Control;
            this.tsbTakePhoto.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.tsbTakePhoto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsbTakePhoto.Location = new System.Drawing.Point(2, 708);
            this.tsbTakePhoto.Name = "tsbTakePhoto";
            this.tsbTakePhoto.Size = new System.Drawing.Size(83, 37);
            this.tsbTakePhoto.TabIndex = 212;
            this.tsbTakePhoto.Text = "记录回放";
            this.tsbTakePhoto.UseVisualStyleBackColor = false;
            this.tsbTakePhoto.Click += new System.EventHandler(this.Btn_Records_Click);
            // 
            // pictureBox_hide
            // 
            this.pictureBox_hide.Location = new System.Drawing.Point(501, 68);
            this.pictureBox_hide.Name = "pictureBox_hide";
            this.pictureBox_hide.Size = new System.Drawing.Size(200, 150);
            this.pictureBox_hide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_hide.TabIndex = 207;
            this.pictureBox_hide.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(805, 711);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(145, 30);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 214;
            // 
            // linkLabel_scaner
            // 
            this.linkLabel_scaner.AutoSize = true;
            this.linkLabel_scaner.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_scaner.Location = new System.Drawing.Point(596, 720);
            this.linkLabel_scaner.Name = "linkLabel_scaner";
            this.linkLabel_scaner.Size = new System.Drawing.Size(109, 16);
            this.linkLabel_scaner.TabIndex = 215;
            this.linkLabel_scaner.TabStop = true;
            this.linkLabel_scaner.Text = "扫描相机参数";
            this.linkLabel_scaner.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_scaner_LinkClicked);
            // 
            // linkLabel_vedio
            // 
            this.linkLabel_vedio.AutoSize = true;
            this.linkLabel_vedio.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_vedio.Location = new System.Drawing.Point(481, 720);
            this.linkLabel_vedio.Name = "linkLabel_vedio";
            this.linkLabel_vedio.Size = new System.Drawing.Size(109, 16);
            this.linkLabel_vedio.TabIndex = 215;
            this.linkLabel_vedio.TabStop = true;
            this.linkLabel_vedio.Text = "录像相机参数";
            this.linkLabel_vedio.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_vedio_LinkClicked);
            // 
            // Btn_set
            // 
            this.Btn_set.Image = ((System.Drawing.Image)(resources.GetObject("Btn_set.Image")));
            this.Btn_set.Location = new System.Drawing.Point(954, 705);
            this.Btn_set.Name = "Btn_set";
            this.Btn_set.Size = new System.Drawing.Size(50, 41);
            this.Btn_set.TabIndex = 216;
            this.Btn_set.UseVisualStyleBackColor = true;
            this.Btn_set.Click += new System.EventHandler(this.Btn_sysSet_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("宋体", 16F);
            this.textBox1.Location = new System.Drawing.Point(91, 711);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(200, 32);
            this.textBox1.TabIndex = 217;
            // 
            // Btn_scan
            // 
            this.Btn_scan.BackColor = System.Drawing.SystemColors.Control;
            this.Btn_scan.Enabled = false;
            this.Btn_scan.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.Btn_scan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Btn_scan.Location = new System.Drawing.Point(297, 708);
            this.Btn_scan.Name = "Btn_scan";
            this.Btn_scan.Size = new System.Drawing.Size(141, 37);
            this.Btn_scan.TabIndex = 212;
            this.Btn_scan.Text = "输单录制";
            this.Btn_scan.UseVisualStyleBackColor = false;
            this.Btn_scan.Click += new System.EventHandler(this.Btn_scan_Click);
            // 
            // listView_history
            // 
            this.listView_history.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView_history.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.listView_history.FullRowSelect = true;
            this.listView_history.HideSelection = false;
            this.listView_history.Location = new System.Drawing.Point(706, 324);
            this.listView_history.MultiSelect = false;
            this.listView_history.Name = "listView_history";
            this.listView_history.ShowItemToolTips = true;
            this.listView_history.Size = new System.Drawing.Size(298, 381);
            this.listView_history.TabIndex = 223;
            this.listView_history.UseCompatibleStateImageBehavior = false;
            this.listView_history.View = System.Windows.Forms.View.Details;
            this.listView_history.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_history_MouseDoubleClick_1);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "单号记录";
            this.columnHeader1.Width = 130;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "双击修改备注";
            this.columnHeader2.Width = 110;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1008, 747);
            this.Controls.Add(this.listView_history);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.Btn_set);
            this.Controls.Add(this.linkLabel_vedio);
            this.Controls.Add(this.linkLabel_scaner);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label_allcounts);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Btn_scan);
            this.Controls.Add(this.tsbTakePhoto);
            this.Controls.Add(this.pictureBox_display);
            this.Controls.Add(this.vedio_display);
            this.Controls.Add(this.pictureBox_preview);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictureBox_hide);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "欢迎使用";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(200)))), ((int)(((byte)(60)))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_preview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_display)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_hide)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_allcounts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox_preview;
        private AForge.Controls.VideoSourcePlayer vedio_display;
        private System.Windows.Forms.PictureBox pictureBox_display;
        private System.Windows.Forms.Button tsbTakePhoto;
        private System.Windows.Forms.Label label_barcode;
        private System.Windows.Forms.PictureBox pictureBox_hide;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_leftTime;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button Btn_Mode;
        private System.Windows.Forms.LinkLabel linkLabel_scaner;
        private System.Windows.Forms.LinkLabel linkLabel_vedio;
        private System.Windows.Forms.Button Btn_set;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button Btn_scan;
        private System.Windows.Forms.ListView listView_history;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
    }
}
