using System.Windows.Forms;

namespace BarcodeReader
{
    /// <summary>
    /// 关于: the program's name and copyright.
    /// </summary>
    public class FrmAbout : Form
    {
        private Label label_name;
        private Label label_copyright;

        public FrmAbout()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// A fixed-size dialog that cannot be resized, maximised or minimised; it opens centred on
        /// its parent.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_name = new Label();
            this.label_copyright = new Label();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold);
            this.label_name.Location = new System.Drawing.Point(60, 30);
            this.label_name.Name = "label_name";
            this.label_name.Text = "视频录制系统";
            // 
            // label_copyright
            // 
            this.label_copyright.AutoSize = true;
            this.label_copyright.Font = new System.Drawing.Font("Arial", 9F);
            this.label_copyright.Location = new System.Drawing.Point(40, 90);
            this.label_copyright.Name = "label_copyright";
            this.label_copyright.Text = "Copy Rights © By LanmeRio.Co.Ltd";
            // 
            // FrmAbout
            // 
            this.ClientSize = new System.Drawing.Size(320, 140);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.label_copyright);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAbout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "关于";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
