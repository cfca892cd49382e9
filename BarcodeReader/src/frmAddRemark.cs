/*
 * A small dialog that asks for one line of remark text and hands it back through a static field.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 添加备注: OK leaves the text in _reMark.
    /// </summary>
    public class frmAddRemark : Form
    {
        /// <summary>
        /// The field is static, so it keeps the last accepted text across dialogs. Cancelling
        /// leaves the previous value in place.
        /// </summary>
        public static string _reMark = string.Empty;

        private TextBox textBox_remark;
        private Button Btn_ok;
        private Button Btn_cancel;

        public frmAddRemark()
        {
            InitializeComponent();
        }

        private void Btn_ok_Click(object sender, EventArgs e)
        {
            _reMark = textBox_remark.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBox_remark = new TextBox();
            this.Btn_ok = new Button();
            this.Btn_cancel = new Button();
            this.SuspendLayout();
            // 
            // textBox_remark
            // 
            this.textBox_remark.Location = new System.Drawing.Point(12, 12);
            this.textBox_remark.Name = "textBox_remark";
            this.textBox_remark.Size = new System.Drawing.Size(296, 21);
            // 
            // Btn_ok
            // 
            this.Btn_ok.Location = new System.Drawing.Point(142, 45);
            this.Btn_ok.Name = "Btn_ok";
            this.Btn_ok.Size = new System.Drawing.Size(80, 28);
            this.Btn_ok.Text = "确定";
            this.Btn_ok.Click += new EventHandler(this.Btn_ok_Click);
            // 
            // Btn_cancel
            // 
            this.Btn_cancel.DialogResult = DialogResult.Cancel;
            this.Btn_cancel.Location = new System.Drawing.Point(228, 45);
            this.Btn_cancel.Name = "Btn_cancel";
            this.Btn_cancel.Size = new System.Drawing.Size(80, 28);
            this.Btn_cancel.Text = "取消";
            // 
            // frmAddRemark
            // 
            this.AcceptButton = this.Btn_ok;
            this.CancelButton = this.Btn_cancel;
            this.ClientSize = new System.Drawing.Size(320, 85);
            this.Controls.Add(this.textBox_remark);
            this.Controls.Add(this.Btn_ok);
            this.Controls.Add(this.Btn_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddRemark";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加备注";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
