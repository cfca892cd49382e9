/*
 * A borderless splash form runs the program's startup checks on a background thread, then hands
 * over to the main form. The checks run in this order: an environment marker file, the license,
 * configuration loading, the camera, Halcon image objects, barcode rules and the picture folder.
 * Each check marshals its status text and progress value to the UI thread through Invoke. Several
 * checks fill static fields of FrmMain, and FrmMain is constructed only after all of them succeed.
 * The worker thread is created in the constructor and started from Loading_Load.
 */
using LanmeRio.ScaleManager;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;

using Translation;

namespace BarcodeReader
{
    public class Loading : System.Windows.Forms.Form
    {
        //加载主界面线程类
        static Thread loading_thread = null;

        //加密算法参数
        static string R_H_KEY = "00000000";
        static string R_L_KEY = "00000000";

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        static int LIC_INDRX = 7;
        /// <summary>
        /// Exact length the typed license must have before the entry loop calls VerifyLicense on
        /// it; text of any other length is never checked.
        /// </summary>
        int LIC_LEN = 47;

        /// <summary>
        /// The license entry loop keeps polling while this stays false.
        /// </summary>
        bool flag = false;

        #region form components
        /// <summary>
        /// Holds the FrmMain instance built by ComponentCreate on the UI thread;
        /// SwitchToMainInterface shows it only when it is not null.
        /// </summary>
        private System.Windows.Forms.Form main_interface;
        private System.Windows.Forms.Label TipMessageLabel;
        private System.Windows.Forms.Label label_set;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar LoadProgressBar;
        private System.Windows.Forms.Label label_2;
        private System.Windows.Forms.Label label_1;
        private System.Windows.Forms.TextBox textBox_license;
        private System.Windows.Forms.TextBox textBox_preKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// The thread is only created here. It is started in Loading_Load because the Invoke calls
        /// it makes need the form's window handle, which exists by the time Load fires.
        /// </summary>
        public Loading()
        {
            InitializeComponent();
            loading_thread = new Thread(SystemInitial);
        }

        private void Loading_Load(object sender, EventArgs e)
        {
            loading_thread.Start();
        }

        /// <summary>
        /// Matches ShowMessage and ShowProgress; progress travels as a string and is parsed back to
        /// an int on the UI thread.
        /// </summary>
        private delegate void ComponentRefreshDelegate(string val);

        private delegate void ComponentManagementDelegate();

        //系统初始化
        private void SystemInitial()
        {
            Thread.Sleep(200);

            // With step 10, CurrentProgress is 10, so the bar reads 10, 20 … 70 after each check
            // and jumps to 100 at the end.
            int step = 10;
            int CurrentProgress = 100 / step;

            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在检测运行环境...");
            try
            {
                // First-run path: when the marker file is missing, it runs MJPEG.exe, then
                // VC_Pach.exe if that file exists, and writes the marker. It then waits 5 s and
                // exits, so the program must be started again to pass this check. Any exception
                // here also exits, after 2 s.
                if (!File.Exists(Common.FileHelper.Instance().ENV_READY_FILE))
                {
                    Common.ToolsHelper.Exec("MJPEG.exe");
                    Thread.Sleep(2000);
                    if (File.Exists("VC_Pach.exe"))
                    {
                        Common.ToolsHelper.Exec("VC_Pach.exe");
                    }
                    if (!File.Exists(Common.FileHelper.Instance().ENV_READY_FILE))
                    {
                        // The marker's content is "0"; only its existence is tested above.
                        FileStream fs = new FileStream(Common.FileHelper.Instance().ENV_READY_FILE, FileMode.Create);
                        StreamWriter sw = new StreamWriter(fs);
                        //开始写入值
                        sw.Write("0");
                        //清空缓冲区
                        sw.Flush();
                        //关闭流
                        sw.Close();
                        fs.Close();
                    }
                    Thread.Sleep(5000);
                    Environment.Exit(0);
                }
            }
            catch (Exception)
            {
                Thread.Sleep(2000);
                Environment.Exit(0);
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "运行环境     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 1).ToString() });

            //检查正版软件许可
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在检查正版软件许可...");
            try
            {
                // System parameters are loaded first so the stored License value is available to
                // verify.
                SysConfig.SysConfigHelper.Instance().LoadSysParam_Local();
                if (!LisenceHelper.VerifyLicense(SysConfig.SysConfigHelper.Instance().License))
                {
                    // Control changes go through Invoke because the controls belong to the UI
                    // thread. The device's unique ID is shown so a license can be issued for it.
                    Invoke(new Action(() =>
                    {
                        label_1.Visible = true;
                        label_2.Visible = true;
                        textBox_preKey.Visible = true;
                        textBox_license.Visible = true;
                        textBox_preKey.Text = UniqueHelper.GetUniqueID();
                    }));

                    // Polls the license box every 200 ms. A verified entry is stored in the
                    // config, saved, and ends the loop; until then startup does not advance.
                    while (!flag)
                    {
                        if (textBox_license.Text.Length == LIC_LEN)
                        {
                            if (LisenceHelper.VerifyLicense(textBox_license.Text))
                            {
                                SysConfig.SysConfigHelper.Instance().License = textBox_license.Text;
                                SysConfig.SysConfigHelper.Instance().SaveLicense();
                                break;
                            }
                        }

                        Thread.Sleep(200);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the license step lands here, whatever its cause. The thread
                // then aborts, which still runs the finally block below. The splash stays open
                // with the bar at 10 and no main form.
                Invoke(new ComponentRefreshDelegate(ShowMessage), "服务器连接异常，检查正版软件许可异常,请重试");
                Thread.CurrentThread.Abort();
                return;
            }
            finally
            {
                GC.Collect();
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "检查正版软件许可     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 2).ToString() });

            //加载系统配置
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在加载配置数据...");
            try
            {
                // Unlike the other failing steps, a configuration failure exits the process after
                // 2 s instead of leaving the splash open.
                SysConfig.SysConfigHelper.Instance().LoadCamParam_Local();
                SysConfig.SysConfigHelper.Instance().LoadSysParam_Local();
            }
            catch (Exception)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "加载配置数据异常,请关闭软件重新启动");
                Thread.Sleep(2000);
                Environment.Exit(0);
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "加载配置数据     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 3).ToString() });
            //加载相机配置
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在检测相机...");
            try
            {
                // Only the act of getting the instance is tested; an exception during it is
                // reported as a camera connection problem.
                USBCameraHelper.USBCam.Instance();
            }
            catch (Exception)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "请检查相机连接是否正确连接电脑...");
                Thread.CurrentThread.Abort();
                return;
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "检测相机     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 4).ToString() });

            //加载摄像头 
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在连接相机...");
            try
            {
                // ConnectCam only allocates image objects and returns true, so this step fails
                // only if it throws.
                ConnectCam();
            }
            catch (Exception)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "相机异常，请检查解码器是否正确安装。");
                Thread.CurrentThread.Abort();
                return;
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "连接相机     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 5).ToString() });

            //加载条码检测规则
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在加载条码规则...");
            try
            {
                // The rule filter is stored in FrmMain's static field so the main form can use it
                // once built.
                FrmMain.expressFilter = new Filter(Filter.ExpressType.Local);
            }
            catch (Exception ee)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "加载条码规则异常：" + ee.Message);
                Thread.CurrentThread.Abort();
                return;
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "加载条码规则     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 6).ToString() });

            //判断图片保存路径是否存在
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在检测保存图片路径...");
            try
            {
                CheckPictureFolder();
            }
            catch (Exception ee)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "检测保存图片路径异常：" + ee.Message);
                Thread.CurrentThread.Abort();
                return;
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "检测保存图片路径     【通过】");

            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 7).ToString() });

            //加载系统界面
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在加载系统界面...");
            try
            {
                // The main form is built on the UI thread. It is built only after the earlier
                // steps have assigned FrmMain's static fields: ho_Image, expressFilter,
                // picFullPath and recordFile.
                Invoke(new ComponentManagementDelegate(ComponentCreate));
            }
            catch (Exception ee)
            {
                Invoke(new ComponentRefreshDelegate(ShowMessage), "系统错误：" + ee.Message);
                Thread.CurrentThread.Abort();
                return;
            }
            Invoke(new ComponentRefreshDelegate(ShowMessage), "正在加载系统界面     【通过】");
            // No status is shown between 70 and 100; the bar jumps directly once the main form
            // exists.
            Invoke(new ComponentRefreshDelegate(ShowProgress), new object[1] { (CurrentProgress * 10).ToString() });
            Invoke(new ComponentRefreshDelegate(ShowMessage), "系统初始化完成，请稍后...");
            Invoke(new ComponentManagementDelegate(SwitchToMainInterface));
        }

        /// <summary>
        /// Runs on the UI thread via Invoke from SystemInitial.
        /// </summary>
        private void ShowMessage(string message)
        {
            TipMessageLabel.Text = message;
        }

        private void ShowProgress(string val)
        {
            // The bar keeps its default 0–100 range; a value outside it would throw when assigned.
            LoadProgressBar.Value = int.Parse(val);
        }

        private bool ConnectCam()
        {
            HalconDotNet.HOperatorSet.GenEmptyObj(out FrmMain.ho_Image);//halcon初始化提前，防止线程延时crash
            // Both objects are static FrmMain fields, so they exist before FrmMain is constructed.
            HalconDotNet.HOperatorSet.GenEmptyObj(out FrmMain.ho_Image_gray);


            return true;

        }

        private void CheckPictureFolder()
        {
            bool flagDrive = false;
            // Takes the drive letter of the configured path, e.g. "D" from "D:\Pics". An empty
            // path makes Substring throw, which the caller reports as a folder error.
            string currentPanel = SysConfig.SysConfigHelper.Instance().SavePic_Path.Substring(0, 1);
            string[] drives = Environment.GetLogicalDrives();
            foreach (string d in drives)
            {
                // Drive strings look like "D:\"; the comparison is case-sensitive.
                if (d.Contains(currentPanel))
                {
                    flagDrive = true;
                    break;
                }
            }
            if (!flagDrive)
            {
                // When no drive matches, only the first character is replaced, so "D:\Pics"
                // becomes "C:\Pics" for the rest of this run.
                SysConfig.SysConfigHelper.Instance().SavePic_Path = "C" + SysConfig.SysConfigHelper.Instance().SavePic_Path.Substring(1, SysConfig.SysConfigHelper.Instance().SavePic_Path.Length - 1);
            }

            // Pictures go to <SavePic_Path>\yyyyMMdd\, and the day's records go to
            // <SavePic_Path>\yyyyMMdd\yyyyMMdd.txt. The picture path takes the platform's separator,
            // because native writers (the video and JPEG encoders) get it as it is.
            string strToday = DateTime.Now.ToString("yyyyMMdd");
            FrmMain.picFullPath = SysConfig.SysConfigHelper.Instance().SavePic_Path + Path.DirectorySeparatorChar + strToday + Path.DirectorySeparatorChar;                     //当前图片保存文件路径

            // Creates the base folder if needed; the dated subfolder is handled below.
            if (!Directory.Exists(@SysConfig.SysConfigHelper.Instance().SavePic_Path))
            {
                Directory.CreateDirectory(@SysConfig.SysConfigHelper.Instance().SavePic_Path);

            }
            // Both branches point recordFile at the same path. An empty file is created only if
            // none exists, so a restart on the same day keeps the existing records. CreateNew
            // throws if the file already exists.
            if (!Directory.Exists(FrmMain.picFullPath))
            {
                Directory.CreateDirectory(FrmMain.picFullPath);//保存文件路径
                FrmMain.recordFile = SysConfig.SysConfigHelper.Instance().SavePic_Path + "\\" + strToday + "\\" + strToday + ".txt";
                if (!File.Exists(FrmMain.recordFile))
                {
                    FileStream fileStream = new FileStream(FrmMain.recordFile, FileMode.CreateNew);
                    StreamWriter streamWriter = new StreamWriter(fileStream);
                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            else
            {
                FrmMain.recordFile = SysConfig.SysConfigHelper.Instance().SavePic_Path + "\\" + strToday + "\\" + strToday + ".txt";
                if (!File.Exists(FrmMain.recordFile))
                {
                    FileStream fileStream = new FileStream(FrmMain.recordFile, FileMode.CreateNew);
                    StreamWriter streamWriter = new StreamWriter(fileStream);
                    streamWriter.Close();
                    fileStream.Close();
                }
            }

        }

        /// <summary>
        /// Kills every running process whose name contains the given text, case-sensitively, and
        /// writes each name it checks to the console.
        /// </summary>
        private void KillProcess(string processName)
        {
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                Console.WriteLine(processes[i].ProcessName.ToString());
                if (processes[i].ProcessName.ToString().Contains(processName))
                {
                    processes[i].Kill();
                }
            }
        }

        /// <summary>
        /// Shows the main form and hides the splash rather than closing it.
        /// </summary>
        private void SwitchToMainInterface()
        {
            if (main_interface != null)
            {
                main_interface.Show();
                this.Hide();
            }
        }

        /// <summary>
        /// Called through Invoke so FrmMain and its controls are created on the UI thread.
        /// </summary>
        private void ComponentCreate()
        {
            main_interface = new FrmMain();
        }

        /// <summary>
        /// The "×" label. It blocks the UI thread for 500 ms before closing the splash.
        /// </summary>
        private void label3_Click(object sender, EventArgs e)
        {
            Thread.Sleep(500);
            Close();
        }

        /// <summary>
        /// Opens the settings dialog modally on the UI thread; the startup thread keeps running
        /// meanwhile.
        /// </summary>
        private void label_set_Click(object sender, EventArgs e)
        {
            FrmSetting f_set = new FrmSetting();
            f_set.ShowDialog();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose; the base form releases
            // its own resources either way.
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
            this.TipMessageLabel = new System.Windows.Forms.Label();
            this.label_set = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LoadProgressBar = new System.Windows.Forms.ProgressBar();
            this.label_2 = new System.Windows.Forms.Label();
            this.label_1 = new System.Windows.Forms.Label();
            this.textBox_license = new System.Windows.Forms.TextBox();
            this.textBox_preKey = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TipMessageLabel
            // 
            this.TipMessageLabel.BackColor = System.Drawing.Color.Black;
            this.TipMessageLabel.Font = new System.Drawing.Font("微软雅黑", 8F);
            this.TipMessageLabel.Location = new System.Drawing.Point(8, 229);
            this.TipMessageLabel.Name = "TipMessageLabel";
            this.TipMessageLabel.Size = new System.Drawing.Size(732, 16);
            this.TipMessageLabel.TabIndex = 1;
            this.TipMessageLabel.Text = "...";
            // 
            // label_set
            // 
            this.label_set.AutoSize = true;
            this.label_set.BackColor = System.Drawing.Color.Black;
            this.label_set.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.label_set.Location = new System.Drawing.Point(665, 7);
            this.label_set.Name = "label_set";
            this.label_set.Size = new System.Drawing.Size(42, 22);
            this.label_set.TabIndex = 2;
            this.label_set.Text = "设置";
            this.label_set.Click += new System.EventHandler(this.label_set_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Black;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(722, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 24);
            this.label3.TabIndex = 3;
            this.label3.Text = "×";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // LoadProgressBar
            // 
            this.LoadProgressBar.Location = new System.Drawing.Point(0, 248);
            this.LoadProgressBar.Name = "LoadProgressBar";
            this.LoadProgressBar.Size = new System.Drawing.Size(750, 3);
            this.LoadProgressBar.TabIndex = 5;
            // 
            // label_2
            // 
            this.label_2.AutoSize = true;
            this.label_2.Location = new System.Drawing.Point(89, 210);
            this.label_2.Name = "label_2";
            this.label_2.Size = new System.Drawing.Size(83, 12);
            this.label_2.TabIndex = 20;
            this.label_2.Text = "产 品 密 钥：";
            this.label_2.Visible = false;
            // 
            // label_1
            // 
            this.label_1.AutoSize = true;
            this.label_1.Location = new System.Drawing.Point(92, 185);
            this.label_1.Name = "label_1";
            this.label_1.Size = new System.Drawing.Size(77, 12);
            this.label_1.TabIndex = 21;
            this.label_1.Text = "设备唯一码：";
            this.label_1.Visible = false;
            // 
            // textBox_license
            // 
            this.textBox_license.Font = new System.Drawing.Font("微软雅黑", 8F);
            this.textBox_license.Location = new System.Drawing.Point(175, 205);
            this.textBox_license.Name = "textBox_license";
            this.textBox_license.Size = new System.Drawing.Size(483, 22);
            this.textBox_license.TabIndex = 18;
            this.textBox_license.Visible = false;
            // 
            // textBox_preKey
            // 
            this.textBox_preKey.Font = new System.Drawing.Font("微软雅黑", 8F);
            this.textBox_preKey.Location = new System.Drawing.Point(175, 180);
            this.textBox_preKey.Name = "textBox_preKey";
            this.textBox_preKey.Size = new System.Drawing.Size(483, 22);
            this.textBox_preKey.TabIndex = 19;
            this.textBox_preKey.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 30F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(164, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(422, 52);
            this.label1.TabIndex = 22;
            this.label1.Text = "欢迎使用视频录制系统";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(268, 138);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(214, 15);
            this.label5.TabIndex = 23;
            this.label5.Text = "Copy Rights © By LanmeRio.Co.Ltd";
            // 
            // Loading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(750, 252);
            this.ControlBox = false;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_2);
            this.Controls.Add(this.label_1);
            this.Controls.Add(this.textBox_license);
            this.Controls.Add(this.textBox_preKey);
            this.Controls.Add(this.LoadProgressBar);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label_set);
            this.Controls.Add(this.TipMessageLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Loading";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Loading";
            this.Load += new System.EventHandler(this.Loading_Load);
            this.ResumeLayout(false);
            this.PerformLayout();


        }

        #endregion
    }
}
