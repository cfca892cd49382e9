/*
 * A settings dialog over the SysConfigHelper singleton. Load re-reads the system and camera
 * settings from local storage and fills one text box per setting. Save checks that every numeric
 * box parses as an int, copies all values onto the singleton and writes both stores. It closes
 * with OK only when both writes succeed. AddRow builds each row and tags its box with the caption,
 * so the validation message can name the field.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SysConfig;

namespace BarcodeReader
{
    /// <summary>
    /// 系统设置: the settings that SaveSysParam_Local and SaveCamParam_Local store, loaded afresh
    /// when the dialog opens.
    /// </summary>
    public class FrmSetting : Form
    {
        #region form components
        private TableLayoutPanel table;
        private TextBox textBox_SavePic_Path;
        private TextBox textBox_YaSuoLevel;
        private TextBox textBox_Image_X;
        private TextBox textBox_Image_Y;
        private TextBox textBox_Image_FrameRate;
        private TextBox textBox_Enable_MMYZ_Filter;
        private TextBox textBox_PushExpressTimes;
        private TextBox textBox_TuiHuoRecordTimes;
        private TextBox textBox_ZoomMax;
        private TextBox textBox_ZoomTime;
        private TextBox textBox_ShuiYinCorlor;
        private TextBox textBox_ScannerCam_PID;
        private TextBox textBox_VedioCam_PID;
        private Button Btn_save;
        private Button Btn_cancel;
        #endregion

        public FrmSetting()
        {
            InitializeComponent();
        }

        private void FrmSetting_Load(object sender, EventArgs e)
        {
            SysConfigHelper config = SysConfigHelper.Instance();
            // Both loads run first, so the boxes show the stored values rather than anything the
            // singleton still holds from an earlier unsaved edit.
            config.LoadSysParam_Local();
            config.LoadCamParam_Local();
            textBox_SavePic_Path.Text = config.SavePic_Path;
            textBox_YaSuoLevel.Text = config.YaSuoLevel.ToString();
            textBox_Image_X.Text = config.Image_X.ToString();
            textBox_Image_Y.Text = config.Image_Y.ToString();
            textBox_Image_FrameRate.Text = config.Image_FrameRate.ToString();
            textBox_Enable_MMYZ_Filter.Text = config.Enable_MMYZ_Filter.ToString();
            textBox_PushExpressTimes.Text = config.PushExpressTimes.ToString();
            textBox_TuiHuoRecordTimes.Text = config.TuiHuoRecordTimes.ToString();
            textBox_ZoomMax.Text = config.ZoomMax.ToString();
            textBox_ZoomTime.Text = config.ZoomTime.ToString();
            textBox_ShuiYinCorlor.Text = config.ShuiYinCorlor.ToString();
            textBox_ScannerCam_PID.Text = config.ScannerCam_PID;
            textBox_VedioCam_PID.Text = config.VedioCam_PID;
        }

        /// <summary>
        /// Saves and closes; a number field that is not a number is reported and nothing is saved.
        /// </summary>
        private void Btn_save_Click(object sender, EventArgs e)
        {
            TextBox[] numbers = { textBox_YaSuoLevel, textBox_Image_X, textBox_Image_Y, textBox_Image_FrameRate, textBox_Enable_MMYZ_Filter,
                textBox_PushExpressTimes, textBox_TuiHuoRecordTimes, textBox_ZoomMax, textBox_ZoomTime, textBox_ShuiYinCorlor };
            // Every box is checked before anything is assigned. The first box that fails, in array
            // order, is the one reported, and a bad entry leaves the singleton untouched.
            TextBox wrong = numbers.FirstOrDefault(t => !int.TryParse(t.Text, out int value));
            if (wrong != null)
            {
                // Tag holds the row caption set by AddRow, so the message names the field as the
                // user sees it.
                MessageBox.Show(wrong.Tag + " 必须是数字", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                wrong.Focus();
                return;
            }
            SysConfigHelper config = SysConfigHelper.Instance();
            config.SavePic_Path = textBox_SavePic_Path.Text;
            // int.Parse cannot fail here, because each text has already passed TryParse above.
            config.YaSuoLevel = int.Parse(textBox_YaSuoLevel.Text);
            config.Image_X = int.Parse(textBox_Image_X.Text);
            config.Image_Y = int.Parse(textBox_Image_Y.Text);
            config.Image_FrameRate = int.Parse(textBox_Image_FrameRate.Text);
            config.Enable_MMYZ_Filter = int.Parse(textBox_Enable_MMYZ_Filter.Text);
            config.PushExpressTimes = int.Parse(textBox_PushExpressTimes.Text);
            config.TuiHuoRecordTimes = int.Parse(textBox_TuiHuoRecordTimes.Text);
            config.ZoomMax = int.Parse(textBox_ZoomMax.Text);
            config.ZoomTime = int.Parse(textBox_ZoomTime.Text);
            config.ShuiYinCorlor = int.Parse(textBox_ShuiYinCorlor.Text);
            config.ScannerCam_PID = textBox_ScannerCam_PID.Text;
            config.VedioCam_PID = textBox_VedioCam_PID.Text;
            // The && stops early, so if the system settings fail to save, the camera settings are
            // never written. On either failure the dialog stays open, but the singleton already
            // holds the new values in memory.
            if (config.SaveSysParam_Local() && config.SaveCamParam_Local())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("保存设置失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The table has two columns, so each call adds a label and then a box, filling one row.
        /// The order of the calls sets the row order.
        /// </summary>
        private TextBox AddRow(string caption)
        {
            TextBox textBox = new TextBox { Dock = DockStyle.Fill, Tag = caption };
            this.table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            this.table.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// AutoSize lets the table grow from its 20-pixel starting height as rows are added. The
        /// buttons stay at fixed positions below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.table = new TableLayoutPanel();
            this.Btn_save = new Button();
            this.Btn_cancel = new Button();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.AutoSize = true;
            this.table.ColumnCount = 2;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190F));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.table.Location = new System.Drawing.Point(12, 12);
            this.table.Name = "table";
            this.table.Size = new System.Drawing.Size(460, 20);
            this.textBox_SavePic_Path = AddRow("图片保存目录");
            this.textBox_YaSuoLevel = AddRow("压缩级别(0-3)");
            this.textBox_Image_X = AddRow("扫描分辨率 宽");
            this.textBox_Image_Y = AddRow("扫描分辨率 高");
            this.textBox_Image_FrameRate = AddRow("扫描帧率");
            this.textBox_Enable_MMYZ_Filter = AddRow("单号长度(最大*100+最小)");
            this.textBox_PushExpressTimes = AddRow("条码消失后录制(秒)");
            this.textBox_TuiHuoRecordTimes = AddRow("退货录制时间(秒)");
            this.textBox_ZoomMax = AddRow("亮灯变焦值");
            this.textBox_ZoomTime = AddRow("亮灯时间(秒)");
            this.textBox_ShuiYinCorlor = AddRow("水印颜色(0白1红2蓝3黄)");
            this.textBox_ScannerCam_PID = AddRow("扫描相机型号");
            this.textBox_VedioCam_PID = AddRow("录像相机型号");
            // 
            // Btn_save
            // 
            this.Btn_save.Location = new System.Drawing.Point(296, 400);
            this.Btn_save.Name = "Btn_save";
            this.Btn_save.Size = new System.Drawing.Size(85, 30);
            this.Btn_save.Text = "保存";
            this.Btn_save.Click += new EventHandler(this.Btn_save_Click);
            // 
            // Btn_cancel
            // 
            this.Btn_cancel.DialogResult = DialogResult.Cancel;
            this.Btn_cancel.Location = new System.Drawing.Point(387, 400);
            this.Btn_cancel.Name = "Btn_cancel";
            this.Btn_cancel.Size = new System.Drawing.Size(85, 30);
            this.Btn_cancel.Text = "取消";
            // 
            // FrmSetting
            // 
            this.AcceptButton = this.Btn_save;
            this.CancelButton = this.Btn_cancel;
            this.ClientSize = new System.Drawing.Size(484, 442);
            this.Controls.Add(this.table);
            this.Controls.Add(this.Btn_save);
            this.Controls.Add(this.Btn_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSetting";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "系统设置";
            this.Load += new EventHandler(this.FrmSetting_Load);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
