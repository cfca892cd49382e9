/*
 * Records a video and a still picture for each order code read at a station with two USB cameras.
 * The barcode camera runs in a DirectShow graph whose sample grabber calls BufferCB. The recording
 * camera runs through AForge, whose frames show_video watermarks into Buffered. BufferCB hands
 * each frame to ReadFromFrame, which decodes Code 128 and QR codes with Halcon and tracks whether
 * a code holds still or has vanished. When the sorted set of valid codes changes in packing mode,
 * it starts DoOutByYiZhanIndex; in return mode, codes come from the USB scanner event or the text
 * box instead. DoOutByYiZhanIndex opens an MP4 writer per new code, starts DoRecord to copy
 * Buffered into it under BufferLock, gets a still picture, and logs the code. Shared fields such
 * as curScanResult, strPic_Path, bl_mode and the lost-code flags link these threads, and a
 * recording ends when curScanResult moves to another code or its countdown runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using AForge.Video;
using AForge.Video.DirectShow;
using System.IO;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Diagnostics;
using System.Threading.Tasks;
using SqliteHelper;
using HalconDotNet;
using WindowsFormsApplication1;
using System.Data.SqlClient;
using USBCameraHelper;
using System.Runtime.InteropServices;
using Common;
using Translation;
using DirectShowLib;
using FormatType = DirectShowLib.FormatType;
using System.Threading;
using LandaVel;    //增加SLScan的命名空间
using Common_Lib.CommonPara;
using Common_Lib;
using System.Management;
using ScaleDataLib;
using PictureHelper;

namespace BarcodeReader
{
    public partial class FrmMain : Form,DirectShowLib.ISampleGrabberCB
    {
        /// <summary>
        /// Shows a COM object's property pages as a modal dialog; DisplayPropertyPage passes one
        /// filter, the page CLSIDs that filter reports and this form's handle as owner.
        /// </summary>
        [DllImport("olepro32.dll")]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption, int cObjects, [MarshalAs(UnmanagedType.Interface)] ref object ppUnk, int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);//显示属性页   
        public static KeyboardHook kh;
        public enum YaSuoLevel
        {
            Level_Normal,
            Level_High,
            Level_Mid,
            Level_Low,
            Level_No
        }
        /// <summary>
        /// Code of the recording now in progress, possibly with a "1-" to "3-" prefix; DoRecord
        /// stops any recording whose own barcode no longer equals it, and show_video and the
        /// still-picture watermark print it. It is written from pool tasks and read on the camera
        /// threads.
        /// </summary>
        private string curScanResult = string.Empty;
        /// <summary>
        /// Weight column of every log line and database record made by DoOutByYiZhanIndex.
        /// </summary>
        private string curWeight = "0.00";
        //Halcon

        public static HTuple hv_HwindowControlHandle;
        /// <summary>
        /// Halcon images of the current barcode frame; ReadFromFrame disposes them before
        /// refilling, which is why BarcodeRegionInit first creates them as empty objects.
        /// </summary>
        public static HObject ho_Image;   //原始图像
        public static HObject ho_Image_gray; //灰色
        public static HTuple h_Width, h_Height;  //图片宽度
        public static string str_cam_device = string.Empty;

        /// <summary>
        /// Prefix put straight in front of each file name, so it carries the folder and its
        /// trailing separator itself; the .jpg and .mp4 of each code land here, and
        /// StaysInPicFolder checks names against it.
        /// </summary>
        public static string picFullPath = "";
        /// <summary>
        /// Text log; each handled code appends one tab-separated line of code, time, remark "无" and
        /// weight.
        /// </summary>
        public static string recordFile = "";
        public static Translation.Filter expressFilter = null;
        /// <summary>
        /// Set by CamInit when no barcode camera is found and the form is fixed in return mode.
        /// </summary>
        public static bool isOnlyVedio = false;
        /// <summary>
        /// Cap on the barcode camera resolution: when the configured Image_X is larger,
        /// CaptureVideo asks for 3264 x 2448 and SaveSizeInfo, BufferCB and BarcodeRegionInit use
        /// these two values instead, so all of them must keep choosing the same size.
        /// </summary>
        private int IMAGE_X_MAX = 3264;  //相机降频时，Halcon显示的最大分辨率限制
        private int IMAGE_Y_MAX = 2448;
        //相机和录制
        private FilterInfoCollection videoDevices;
        /// <summary>
        /// Recording camera opened through AForge; each of its frames raises show_video, and the
        /// same source feeds vedio_display.
        /// </summary>
        private VideoCaptureDevice videoSource_vedio;
        public static ScaleDataLib.Config_ALL All_Config = null;
        private TimeSpan timeSpent;
        /// <summary>
        /// 是否自动拍照
        /// </summary>
        private bool bl_snapAuto = false;
        /// <summary>
        /// The last two codes handled, oldest first; DoOutByYiZhanIndex skips a code still in it,
        /// so a code read again in following frames or rescanned does not restart its recording.
        /// Created in CamInit.
        /// </summary>
        private Queue<String> history_barcode = null;

        /// <summary>
        /// Barcode camera filter bound from its moniker, kept for the property page that
        /// linkLabel_scaner opens.
        /// </summary>
        private DirectShowLib.IBaseFilter CamScan_BaseFilter = null;
        /// <summary>
        /// Recording camera filter, kept for the property page that linkLabel_vedio opens.
        /// </summary>
        private DirectShowLib.IBaseFilter CamVedio_BaseFilter = null;
        /// <summary>
        /// Moment the barcode camera's 15th frame in a row without a code was seen; in packing mode
        /// DoRecord counts RecordTimesBeforeZoom from here.
        /// </summary>
        private DateTime dt_Time = DateTime.Now;
        /// <summary>
        /// Moment of the latest return-mode scan or typed code; DoRecord counts TuiHuoRecordTimes
        /// from here.
        /// </summary>
        private DateTime dt_Time_th = DateTime.Now;
        /// <summary>
        /// 是否退货模式
        /// </summary>
        private bool bl_mode = false;
        //相机捕获缓存
        public Bitmap Buffered { get; set; }
        //相机Filter
        private IVideoWindow videoWindow = null;
        /// <summary>
        /// Graph interfaces made by GetInterfaces; mediaControl and videoWindow are casts of the
        /// graphBuilder object itself, and CloseInterfaces releases all four.
        /// </summary>
        private IMediaControl mediaControl = null;
        private IFilterGraph2 graphBuilder = null;
        private ICaptureGraphBuilder2 captureGraphBuilder = null;

        /// <summary>
        /// Bytes per row of a barcode frame, set by SaveSizeInfo once the graph has connected and
        /// used by BufferCB to wrap the raw buffer, so it must be set before the graph runs.
        /// </summary>
        private int _previewStride = 0;
        /// <summary>
        /// Frame rate asked of the barcode camera; SetConfigParams turns 6 into 10000000 / 6 =
        /// 1666666 units of 100 ns per frame.
        /// </summary>
        private int _previewFPS = 6;
        private volatile bool isFinished = true;

        /// <summary>
        /// Entry for the running graph in the Running Object Table, made through DsROTEntry;
        /// CloseInterfaces disposes it.
        /// </summary>
        private DirectShowLib.DsROTEntry rot = null;

        /// <summary>
        /// Lets DoOutByYiZhanIndex run UpdateBarcodeMessage on the UI thread through Invoke.
        /// </summary>
        public delegate void UpdateMessage(string mes);
        /// <summary>
        /// 亮灭灯之前录制时间
        /// </summary>
        private int RecordTimesBeforeZoom = 1000 * 60;
        /// <summary>
        /// Return-mode recording length in ms; the constructor replaces 60000 with
        /// TuiHuoRecordTimes seconds from the config times 1000, e.g. 45 gives 45000.
        /// </summary>
        private int TuiHuoRecordTimes = 60000;
        //保存自动拍摄图像是否准备
        private ManualResetEvent AutoPictureReady = new ManualResetEvent(false);
        /// <summary>
        /// USB scanner input; its event is hooked in the constructor, started in FrmMain_Load and
        /// stopped in FrmMain_FormClosing.
        /// </summary>
        USBScanner listener = new USBScanner();
        /// <summary>
        /// Colour of the watermarks and of the clock label, chosen in the constructor; a config
        /// value outside 0 to 3 leaves white.
        /// </summary>
        private Color shuiyin_color = Color.White;
        /// <summary>
        /// 水印时间控件
        /// </summary>
        private Label _lb_time = new Label();

        /// <summary>
        /// Handles a code from the USB scanner. In return mode a code of allowed length starts a
        /// recording on one task and, on another, pulses the camera zoom: with ScanDelayTimes 2 and
        /// ZoomTime 5 the zoom stays at ZoomMax from 2 s to 7 s after the scan, then goes back to
        /// 0.
        /// </summary>
        private void Listener_ScanerEvent(USBScanner.ScanerCodes codes)
        {
            // In packing mode scanner input is dropped, since codes come from the barcode camera.
            if (bl_mode)//退货模式锁死接口传入单号
            {
                int len = codes.Result.Length;
                // Both bounds are inclusive: with Min 10 and Max 20, a 20-character code passes
                // and a 9-character one is dropped.
                if (len >= SysConfig.SysConfigHelper.Instance().Barcode_Len_Min && len <= SysConfig.SysConfigHelper.Instance().Barcode_Len_Max)
                {
                    // A new list, so a task still going through the old one is not disturbed, and
                    // the task gets this list even if the decode thread replaces the field.
                    List<string> scanned = new List<string> { codes.Result };
                    newQualifiedLists = scanned;
                    // Set before the recording task starts, so DoRecord's first return-mode
                    // countdown is measured from this scan.
                    dt_Time_th = DateTime.Now;
                    Task.Run(() =>
                    {
                        DoOutByYiZhanIndex(scanned);
                    });
                    Task.Run(() =>
                    {
                        //亮灯延迟
                        System.Threading.Thread.Sleep(SysConfig.SysConfigHelper.Instance().ScanDelayTimes * 1000);
                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(SysConfig.SysConfigHelper.Instance().ZoomMax);
                        //录制结束关灯
                        Thread.Sleep(SysConfig.SysConfigHelper.Instance().ZoomTime * 1000);
                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(0);
                    });
                }
            }
        }

        /// <summary>
        /// Picks the watermark colour before the controls exist, puts the clock label over the
        /// video player, and converts the two recording lengths from config seconds into
        /// milliseconds.
        /// </summary>
        public FrmMain()
        {
            switch (SysConfig.SysConfigHelper.Instance().ShuiYinCorlor)
            {
                case 0:
                    shuiyin_color = Color.White;
                    break; ;
                case 1:
                    shuiyin_color = Color.Red;
                    break;
                case 2:
                    shuiyin_color = Color.Blue;
                    break;
                case 3:
                    shuiyin_color = Color.Yellow;
                    break;
            }
            InitializeComponent();
            _lb_time.Font = new Font("微软雅黑", 12, FontStyle.Bold);
            _lb_time.Size = new System.Drawing.Size(260, 45);
            _lb_time.Name = "lb_time";
            _lb_time.BackColor = System.Drawing.Color.Transparent;
            _lb_time.ForeColor = shuiyin_color;
            _lb_time.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            // As a child of vedio_display the label is drawn over the live video; the timer
            // started in FrmMain_Shown refreshes its text each second.
            this.vedio_display.Controls.Add(_lb_time);
            // Unsignalled at start, so ReadFromFrame saves no picture until DoOutByYiZhanIndex
            // asks for one.
            AutoPictureReady.Reset();
            
            // Packing-mode wait after the code is lost, e.g. PushExpressTimes 30 gives 30000 ms.
            RecordTimesBeforeZoom = SysConfig.SysConfigHelper.Instance().PushExpressTimes * 1000;
            TuiHuoRecordTimes = SysConfig.SysConfigHelper.Instance().TuiHuoRecordTimes * 1000;
            listener.ScanerEvent += new USBScanner.ScanerDelegate(Listener_ScanerEvent);

        }

        /// <summary>
        /// Order matters: System_Init opens the Halcon window that BarcodeRegionInit and the
        /// grabber callback draw into, before CamInit starts both cameras. Then the disk bar is
        /// filled and the clock timer started.
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            System_Init();
            CamInit();
            this.Invoke(new Action(() =>
            {
                // The first character of SavePic_Path is taken as the drive, e.g. "D:\pics" gives
                // "D".
                int diskRate = DiskInfo.DiskUsedRate(SysConfig.SysConfigHelper.Instance().SavePic_Path.Substring(0, 1));
                progressBar1.Value = diskRate;
            }));
            // SynchronizingObject makes Elapsed run on the UI thread, so the label text can be set
            // directly.
            System.Timers.Timer timer = new System.Timers.Timer(1000) { SynchronizingObject = this };
            timer.Elapsed += delegate (object s, System.Timers.ElapsedEventArgs ev)
            {
                _lb_time.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            };
            timer.Start();


        }

        /// <summary>
        /// Opens a Halcon window inside pictureBox_display at its current size and pushes it on
        /// HDevWindowStack, so that HDevWindowStack.GetActive in ReadFromFrame finds it;
        /// FrmMain_SizeChanged reopens it after a resize.
        /// </summary>
        private void System_Init()
        {
            HOperatorSet.OpenWindow(0, 0, this.pictureBox_display.Width, this.pictureBox_display.Height,
                                 this.pictureBox_display.Handle, "visible", "", out hv_HwindowControlHandle);
            HDevWindowStack.Push(hv_HwindowControlHandle);
            // With do_low_error set to false, Halcon does not report low-level errors.
            HOperatorSet.SetSystem("do_low_error", "false");
            //仅做简单判断
            this.Invoke(new Action(() =>
            {
                int diskRate = DiskInfo.DiskUsedRate(SysConfig.SysConfigHelper.Instance().SavePic_Path.Substring(0, 1));
                if (diskRate > 92)
                {
                }
            }));
        }

        /// <summary>
        /// Prepares the Halcon window and decoders: empty image objects so ReadFromFrame can
        /// dispose them on its first frame, outlines drawn in cyan two pixels wide, the Code 128
        /// and QR models, and the image part. Called from CamInit and after each resize.
        /// </summary>
        private void BarcodeRegionInit()
        {
            HOperatorSet.GenEmptyObj(out ho_BarCodeRegions);
            HOperatorSet.GenEmptyObj(out ho_Image);
            HOperatorSet.GenEmptyObj(out ho_Image_gray);
            HOperatorSet.SetWindowAttr("background_color", "black");
            HDevWindowStack.Push(hv_HwindowControlHandle);
            HOperatorSet.SetDraw(hv_HwindowControlHandle, "margin");
            HOperatorSet.SetColor(hv_HwindowControlHandle, "cyan");
            HOperatorSet.SetLineWidth(hv_HwindowControlHandle, 2);
            /////////////////////////////////////////////////////////
            // The models are made once; a resize, which comes here again, keeps the ones that the
            // grabber is using.
            if (hv_BarCodeHandle == null)
            {
                HOperatorSet.CreateBarCodeModel((new HTuple()), (new HTuple()), out hv_BarCodeHandle);
                // Five scanlines must agree before a bar code is accepted, the check character is
                // expected and checked, and measurement parameters are estimated from the image.
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "min_identical_scanlines", 5);
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "check_char", "present");
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "meas_param_estimation", "true");
            }
            HOperatorSet.GenEmptyObj(out ho_SymbolXLDs);
            if (hv_QrCodeHandle == null)
                HOperatorSet.CreateDataCode2dModel("QR Code", (new HTuple()), (new HTuple()), out hv_QrCodeHandle);
           
          
            // SetPart maps the whole frame onto the window so drawing uses frame coordinates:
            // Image_X 4000 exceeds the cap and gives rows 0 to 2447 and columns 0 to 3263, while
            // 1920 x 1080 gives 0 to 1079 and 0 to 1919.
            if (SysConfig.SysConfigHelper.Instance().Image_X > this.IMAGE_X_MAX)
            {
                HOperatorSet.SetPart(hv_HwindowControlHandle, 0, 0, IMAGE_Y_MAX - 1, IMAGE_X_MAX - 1);
            }
            else
                HOperatorSet.SetPart(hv_HwindowControlHandle, 0, 0, SysConfig.SysConfigHelper.Instance().Image_Y - 1, SysConfig.SysConfigHelper.Instance().Image_X - 1);

        }
        /// <summary>
        /// 只留下长度合法的条码
        /// </summary>
        private List<string> NewQualifyLists(List<string> inBarcodes)
        {
            // A new list is built, so clearing ScannedLists on the next frame leaves it intact; it
            // holds codes of inclusive allowed length, each once, sorted so that SequenceEqual in
            // ReadFromFrame ignores the order Halcon reports them. With lengths 3 to 4,
            // ["B123","A12","B123","A1"] becomes ["A12","B123"].
            List<string> outLists = new List<string>();
            for (int i = 0; i < inBarcodes.Count; i++)
            {
                int len = inBarcodes[i].Length;
                if (len <= SysConfig.SysConfigHelper.Instance().Barcode_Len_Max && len >= SysConfig.SysConfigHelper.Instance().Barcode_Len_Min)
                {
                    if (!outLists.Contains(inBarcodes[i]))
                        outLists.Add(inBarcodes[i]);
                }
            }
            outLists.Sort();
            return outLists;
        }


        /// <summary>
        /// Starts the work for each new code in the list: picks free file names, starts a recorder
        /// task, gets a still picture, then logs the code with a sound, a history row and the
        /// count. It runs on a pool task, so UI changes go through Invoke; codes are handled one
        /// after another, and each later one takes over curScanResult, which ends the recording of
        /// the one before.
        /// </summary>
        private void DoOutByYiZhanIndex(List<string> qualifiedLists)
        {
            foreach (var v in qualifiedLists)
            {
                //单号生成的文件必须位于图片目录内
                if (!StaysInPicFolder(v)) continue;
                //这个条码处理过了
                if (history_barcode.Contains(v)) continue;
                // At most two codes are kept: with [A, B] held, C gives [B, C], and A would then
                // be handled again.
                if (history_barcode.Count >= 2)
                {
                    history_barcode.Dequeue();
                    history_barcode.Enqueue(v);
                }
                else
                {
                    history_barcode.Enqueue(v);
                }
                // From here the new code is current; the DoRecord loop of any other code sees the
                // change and stops its writer.
                curScanResult = v;
                //当前是同一单
                for (int i = 1; i <= 3; i++)
                {
                    strPic_Path = picFullPath + curScanResult + ".jpg";
                    if (File.Exists(strPic_Path))
                    {
                        curScanResult = i.ToString() + "-" + v;
                    }
                    else
                        break;
                }
                strPic_Path = picFullPath + curScanResult + ".jpg";
                vedioPath = picFullPath + curScanResult + ".mp4";
                // An old video with the same name is removed, so the writer starts a fresh file.
                if (File.Exists(vedioPath))
                {
                    File.Delete(vedioPath);
                }
                VedioInfos vedio = new VedioInfos();
                vedio.barcode = curScanResult;
                vedio.vedioPath = vedioPath;
                vedio.Zoomed = false;
                // MP4V at 15 fps at the recording camera's configured size; GetBitmap hands
                // DoRecord frames of that size even before the first video frame arrives.
                vedio.vedioWriter = new VideoWriter(vedioPath, FourCC.MP4V, 15,
                        new OpenCvSharp.Size(SysConfig.SysConfigHelper.Instance().Image_X_Vedio, SysConfig.SysConfigHelper.Instance().Image_Y_Vedio), true);
                vedio.Time_start = DateTime.Now;
                vedio.bl_record = true;//开始录制
                // The VedioInfos goes in as task state; its bl_record flag is how other tasks stop
                // this recorder.
                var task = new Task(s => DoRecord(s as VedioInfos), vedio);
                task.Start();
                // The label shows the code as read, without the file-name prefix.
                this.Invoke(new UpdateMessage(this.UpdateBarcodeMessage), new object[] { v });
              
                //触发拍照，这儿是个复杂的过程，因为拍照的时候相机出图是不稳定的
                if (!bl_mode)
                {
                    // Waits up to DelaySnapTime ms, polling every 20 ms, for ReadFromFrame to
                    // report a steady code, and signals AutoPictureReady when the wait ends either
                    // way; the next decoded frame then saves the picture to strPic_Path.
                    Task.Run(() =>
                    {
                        DateTime tstart = DateTime.Now;
                        while ((DateTime.Now - tstart).TotalMilliseconds < SysConfig.SysConfigHelper.Instance().DelaySnapTime)
                        {
                            if (blPicStable) break;
                            Task.Delay(20).Wait();
                        }
                        AutoPictureReady.Set();
                    });
                }
                else //退货模式截图
                {
                    // In return mode the still is taken at once from the recording camera's
                    // current frame.
                    SaveReturnsScreenshot();
                }
                try
                {
                    // Both branches add the same history row, log line and database record; only
                    // the sound differs: success when GetRecordStatus returns false, repeat when
                    // it returns true.
                    bool res = DataManagement.GetRecordStatus(curScanResult);
                    if (res == false)
                    {
                        PlaySoundHelper.PlaySuccess();
                        this.Invoke(new Action(() =>
                        {
                            this.listView_history.BeginUpdate();
                            ListViewItem item = new ListViewItem(curScanResult);
                            item.SubItems.Add("无");
                            item.Tag = curScanResult;
                            this.listView_history.Items.Insert(0, item);
                            this.listView_history.EndUpdate();
                        }));
                        // FileMode.Append creates the log if it is missing and writes at its end.
                        FileStream fs = new FileStream(recordFile, FileMode.Append);
                        StreamWriter sw = new StreamWriter(fs);
                        sw.WriteLine(curScanResult + "\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t无\t" + curWeight);
                        sw.Close();
                        fs.Close();
                        DataManagement.RecordData(curScanResult, curWeight, "无", vedioPath);
                      

                    }
                    else
                    {
                        PlaySoundHelper.PlayRepeat();
                        //更新到界面
                        this.Invoke(new Action(() =>
                        {
                            this.listView_history.BeginUpdate();
                            ListViewItem item = new ListViewItem(curScanResult);
                            item.SubItems.Add("无");
                            item.Tag = curScanResult;
                            this.listView_history.Items.Insert(0, item);
                            this.listView_history.EndUpdate();
                        }));
                        FileStream fs = new FileStream(recordFile, FileMode.Append);
                        StreamWriter sw = new StreamWriter(fs);
                        sw.WriteLine(curScanResult + "\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t无\t" + curWeight);

                        sw.Close();
                        fs.Close();
                        DataManagement.RecordData(curScanResult, curWeight, "无", vedioPath);
                        
                    }
                }
                catch (Exception ex)
                {
                    // The log or the database could not take the record: say so.
                    this.BeginInvoke(new Action(() => MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error)));
                }
                // Counted even when logging failed, because the catch above lets the loop go on.
                this.Invoke(new Action(() =>
                {
                    label_allcounts.Text = (int.Parse(label_allcounts.Text) + 1).ToString();
                }));
            }
        }
        /// <summary>
        /// 退货模式截图. Its own method, because Mono refuses to compile a whole method that names a
        /// WPF type.
        /// </summary>
        private void SaveReturnsScreenshot()
        {
            // Takes the player's current frame as a GDI bitmap, turns it into a WPF source and
            // encodes it as PNG into strPic_Path, replacing any file already there, then loads
            // that file into the preview on the UI thread.
            System.Windows.Media.Imaging.BitmapSource bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(vedio_display.GetCurrentVideoFrame().GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bs));
            if (File.Exists(strPic_Path))
                File.Delete(strPic_Path);
            using (Stream stream = File.Create(strPic_Path))
            {
                encoder.Save(stream);
            }
            //显示
            this.Invoke(new Action(() =>
            {
                Stream stream = File.Open(strPic_Path, FileMode.Open);
                this.pictureBox_preview.Image = Image.FromStream(stream);
                stream.Close();
            }));
        }
        /// <summary>
        /// Accepts a code as a file name only when picFullPath + name + ".jpg" resolves into the
        /// same folder as a plain name: with "D:\pic\", "..\x" resolves to "D:\" and "a\b" to
        /// "D:\pic\a", so both are refused. If building the path throws, the name is refused too.
        /// Folders are compared ignoring case.
        /// </summary>
        private static bool StaysInPicFolder(string name)
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(picFullPath + name + ".jpg"));
                string baseDir = Path.GetDirectoryName(Path.GetFullPath(picFullPath + "0.jpg"));
                return string.Equals(dir, baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        //组装视频后再清理
        private void DoRecord(VedioInfos to_vedioInfos)
        {
            // Copies Buffered into the writer about every 50 ms while bl_record holds. Each pass
            // writes one frame, then checks whether to stop: either another code has become
            // current, or this mode's countdown has run out. bl_mode is read on each pass, so
            // switching mode during a recording changes which rule applies.
            while (to_vedioInfos.bl_record)
            {
                if (!bl_mode)
                {
                    if (to_vedioInfos != null)
                    {
                        // Writes take BufferLock so show_video cannot swap Buffered mid-write, and the
                        // tasks that end a recording dispose its writer under it, never mid-write.
                        // GetBitmap takes the same lock again, which works because Monitor locks
                        // are re-entrant on one thread.
                        lock (BufferLock)
                        {
                            try
                            {
                                to_vedioInfos.vedioWriter.Write(BitmapConverter.ToMat(GetBitmap()));
                            }
                            catch (Exception)
                            {
                                to_vedioInfos.bl_record = false;
                                to_vedioInfos.vedioWriter.Dispose();
                                return;
                            }                        
                        }
                        if (curScanResult == to_vedioInfos.barcode)
                        {
                            if (bl_lostbarcode)
                            {
                                // Ms since the loss minus RecordTimesBeforeZoom: with 30000 and
                                // 12.4 s since the loss, timeSpB = -17600 and the label shows 17;
                                // once it turns positive the stop task starts.
                                double timeSpB = (DateTime.Now - this.dt_Time).TotalMilliseconds - RecordTimesBeforeZoom;
                                // Zoomed lets the stop task start just once per recording,
                                // although the loop keeps passing here until bl_record falls.
                                if (timeSpB > 0 && !to_vedioInfos.Zoomed)
                                {
                                    to_vedioInfos.Zoomed = true;
                                    // The zoom is held at ZoomMax for ZoomTime seconds while
                                    // frames are still being written, and only then is the lost
                                    // flag cleared, the fail sound played and the recording ended.
                                    Task.Run(() =>
                                    {
                                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(SysConfig.SysConfigHelper.Instance().ZoomMax);
                                        //录制结束关灯
                                        Thread.Sleep(SysConfig.SysConfigHelper.Instance().ZoomTime * 1000);
                                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(0);
                                       
                                        bl_lostbarcode = false;
                                        PlaySoundHelper.PlayFail();
                                        try
                                        {
                                            if (to_vedioInfos != null)
                                            {
                                                to_vedioInfos.bl_record = false;
                                                lock (BufferLock) to_vedioInfos.vedioWriter.Dispose();
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    });
                                    this.Invoke(new Action(() =>
                                     {
                                         label_leftTime.Text = "0";
                                     }));
                                }
                                else if (timeSpB < 0)
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        label_leftTime.Text = (Math.Abs((int)timeSpB) / 1000).ToString();
                                    }));
                                }
                            }
                            else
                            {
                                // The code is still in view, so no countdown is shown.
                                this.Invoke(new Action(() =>
                                {
                                    label_leftTime.Text = "0";
                                }));
                            }
                        }
                        else
                        {
                            // Another code has taken over: this recording stops, and after a
                            // one-second pause its writer is closed; the loop ends at its next
                            // check.
                            to_vedioInfos.bl_record = false;
                            System.Threading.Thread.Sleep(1000);
                            to_vedioInfos.vedioWriter.Dispose();
                        }
                    }
                }
                else//退货模式
                {
                    if (to_vedioInfos != null)
                    {
                        lock (BufferLock)
                        {
                            try
                            {
                                to_vedioInfos.vedioWriter.Write(BitmapConverter.ToMat(GetBitmap()));
                            }
                            catch (Exception)
                            {
                                // In return mode a failed write skips straight to the next pass,
                                // without the 50 ms wait, and the recording goes on.
                                continue;
                            }
                        }
                        if (curScanResult == to_vedioInfos.barcode)
                        {
                            // Counted from the latest return-mode scan: with TuiHuoRecordTimes
                            // 60000 and 45.3 s gone, timeSpB = -14700 and the label shows 14.
                            // bl_Finished lets the stop task start once.
                            double timeSpB = (DateTime.Now - this.dt_Time_th).TotalMilliseconds - TuiHuoRecordTimes;
                            if (timeSpB > 0 && !to_vedioInfos.bl_Finished)
                            {
                                to_vedioInfos.bl_Finished = true;
                                Task.Run(() =>
                                  {
                                      to_vedioInfos.bl_record = false;
                                      lock (BufferLock) to_vedioInfos.vedioWriter.Dispose();
                                  });
                                this.Invoke(new Action(() =>
                                {
                                    label_leftTime.Text = "0";
                                }));
                                PlaySoundHelper.PlayFail();
                            }
                            else if (timeSpB < 0)
                            {
                                this.Invoke(new Action(() =>
                                {
                                    label_leftTime.Text = (Math.Abs((int)timeSpB) / 1000).ToString();
                                }));
                            }
                        }
                        else
                        {
                            // Another code has taken over, so this return-mode recording is closed
                            // in the same way as in packing mode.
                            to_vedioInfos.bl_record = false;
                            System.Threading.Thread.Sleep(1000);
                            to_vedioInfos.vedioWriter.Dispose();
                        }
                    }
                }
                // At most about 20 passes a second, since the write and the Invoke calls add to
                // the 50 ms.
                Task.Delay(50).Wait();
            }
        }
        /// <summary>
        /// Must run on the UI thread; DoOutByYiZhanIndex reaches it through Invoke.
        /// </summary>
        public void UpdateBarcodeMessage(string mes)
        {
            this.label_barcode.Text = mes;
        }
        /// <summary>
        /// Stops the scanner, ends each process named LandaVel, then ends the whole process with
        /// Environment.Exit, which also stops camera threads and recorder tasks that are still
        /// running.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            listener.Stop();
            Thread.Sleep(200);
            Process[] manyProc = Process.GetProcessesByName("LandaVel");//根据进程名找到相应进程
            for (int i = 0; i < manyProc.Length; i++)  //因为可能有好几个，所以要for循环
            {
                manyProc[i].Kill();
            }
            this.Dispose();
            GC.Collect();
            System.Threading.Thread.Sleep(300);
            Environment.Exit(0);

        }

        /// <summary>
        /// Opens the settings dialog modally.
        /// </summary>
        private void Btn_sysSet_Click(object sender, EventArgs e)
        {
            FrmSetting frm = new FrmSetting();
            frm.ShowDialog();
        }
        private void Btn_About_Click(object sender, EventArgs e)
        {
            FrmAbout frm = new FrmAbout();
            frm.ShowDialog();
        }
        /// <summary>
        /// Opens the record query dialog modally.
        /// </summary>
        private void Btn_Records_Click(object sender, EventArgs e)
        {
            frmQueryDetails frm = new frmQueryDetails();
            frm.ShowDialog();
        }

        /// <summary>
        /// Copies the text of the double-clicked cell to the clipboard; a clipboard failure is
        /// shown in a message box.
        /// </summary>
        private void listView_history_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView curlistview = (ListView)sender;
            ListViewItem item = curlistview.GetItemAt(e.X, e.Y);
            ListViewItem.ListViewSubItem si = item.GetSubItemAt(e.X, e.Y);
            string str = si.Text;

            try
            {
                Clipboard.SetDataObject(str);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// The button text holds the mode: while it reads 打包模式 a click switches to return mode,
        /// hides the Halcon view and enables manual entry, and bl_mode is flipped to match.
        /// </summary>
        private void Btn_Mode_Click(object sender, EventArgs e)
        {
            if (this.Btn_Mode.Text == "打包模式")
            {
                Btn_Mode.Text = "退货模式";
                this.pictureBox_display.Visible = false;
                Btn_scan.Enabled = true;
            }
            else
            {
                Btn_Mode.Text = "打包模式";
                this.pictureBox_display.Visible = true;
                Btn_scan.Enabled = false;
            }
            bl_mode = !bl_mode;
        }

        private void linkLabel_vedio_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (CamVedio_BaseFilter != null)
            {
                DisplayPropertyPage(CamVedio_BaseFilter);
            }
        }

        /// <summary>
        /// Same flow as Listener_ScanerEvent, with the code typed into textBox1; nothing happens in
        /// packing mode or when the length is outside the inclusive range.
        /// </summary>
        private void Btn_scan_Click(object sender, EventArgs e)
        {
            if (bl_mode)
            {                
                int len = textBox1.Text.Length;
                if (len >= SysConfig.SysConfigHelper.Instance().Barcode_Len_Min && len <= SysConfig.SysConfigHelper.Instance().Barcode_Len_Max)
                {
                    List<string> typed = new List<string> { textBox1.Text };
                    newQualifiedLists = typed;
                    dt_Time_th = DateTime.Now;
                    Task.Run(() =>
                    {
                        DoOutByYiZhanIndex(typed);
                    });
                    Task.Run(() =>
                    {
                        //亮灯延迟
                        System.Threading.Thread.Sleep(SysConfig.SysConfigHelper.Instance().ScanDelayTimes * 1000);

                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(SysConfig.SysConfigHelper.Instance().ZoomMax);
                        //录制结束关灯
                        Thread.Sleep(SysConfig.SysConfigHelper.Instance().ZoomTime * 1000);
                        USBCameraHelper.CamParamHelper.SetCamParam_Zoom(0);
                    });
                }
            }
        }
        private void Btn_stop_Click(object sender, EventArgs e)
        {
        }
        private void linkLabel_scaner_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (CamScan_BaseFilter != null)
            {
                DisplayPropertyPage(CamScan_BaseFilter);
            }
        }

        #region 相机和录像模块
        /// <summary>
        /// Finds the recording camera by name through AForge and starts it, then binds
        /// DirectShowLib filters for both cameras and builds the barcode graph. Without a barcode
        /// camera the form is fixed in return mode with manual entry; with no video device at all,
        /// an ApplicationException leads to a message box. Other exceptions are not caught here.
        /// </summary>
        private void CamInit()
        {
            //条码扫描区域初始化
            BarcodeRegionInit();
            //缓存初始化
            if (history_barcode == null)
            {
                history_barcode = new Queue<string>();
            }

            //Cam获取
            //1. 相机设备获取
            try
            {
                videoDevices = new FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice);

                if (videoDevices.Count == 0)
                    throw new ApplicationException();
                // Counts devices alongside the foreach, so videoDevices[it] is the device being
                // examined.
                int it = 0;

                foreach (AForge.Video.DirectShow.FilterInfo device in videoDevices)
                {
                    //2. 降帧-录制
                    if (device.Name == USBCameraHelper.USBCam.Instance().CAM_DEVICE_CAPTURE_NAME)
                    {
                        videoSource_vedio = new VideoCaptureDevice(videoDevices[it].MonikerString);
                        // Index of the capability that matches the configured recording size; it
                        // is used directly to pick VideoResolution.
                        int index = USBCameraHelper.USBCam.Instance().GetIndexOfResolution(SysConfig.SysConfigHelper.Instance().Image_X_Vedio,
                                            SysConfig.SysConfigHelper.Instance().Image_Y_Vedio, videoSource_vedio.VideoCapabilities);

                        videoSource_vedio.VideoResolution = videoSource_vedio.VideoCapabilities[index];
                        // show_video is hooked before Start, so the first frame already fills
                        // Buffered.
                        videoSource_vedio.NewFrame += new NewFrameEventHandler(show_video);
                        videoSource_vedio.Start();
                        this.vedio_display.VideoSource = videoSource_vedio;
                        this.vedio_display.Start();

                        int minV, maxV, stepV, defaultV;
                        // Stores the zoom range reported for the camera in the USBCam singleton.
                        USBCameraHelper.CamParamHelper.GetCamParam_ZoomMax(out minV, out maxV, out stepV, out defaultV);
                        USBCameraHelper.USBCam.Instance().ZoomMinValue = minV;
                        USBCameraHelper.USBCam.Instance().ZoomMaxValue = maxV;
                        USBCameraHelper.USBCam.Instance().ZoomStepValue = stepV;
                        USBCameraHelper.USBCam.Instance().ZoomDefaultValue = defaultV;

                    }
                    it++;
                }


                int iDevice = -1;
                DsDevice[] capDevices;

                // Get the collection of video devices
                capDevices = DsDevice.GetDevicesOfCat(DirectShowLib.FilterCategory.VideoInputDevice);
                // The barcode camera is matched by exact name and the recording camera ignoring
                // case; if two devices share a name, the last one wins.
                for (int ik = 0; ik < capDevices.Length; ik++)  //关键代码,USB打开的顺序是依次打开的
                {
                    if (capDevices[ik].Name == USBCameraHelper.USBCam.Instance().CAM_DEVICE_BARCODE_NAME)
                    {
                        iDevice = ik;
                        CamScan_BaseFilter = this.SelectCaptureDevice(capDevices[ik]);
                    }
                    if (capDevices[ik].Name.ToLower() == USBCameraHelper.USBCam.Instance().CAM_DEVICE_CAPTURE_NAME.ToLower())
                    {
                        CamVedio_BaseFilter = this.SelectCaptureDevice(capDevices[ik]);
                    }
                }
                // Only the barcode camera gets a DirectShow graph; the recording camera stays on
                // AForge.
                if (iDevice != -1)
                    CaptureVideo(capDevices[iDevice]);
                else //只用录像的客户端
                {
                    // Recording-only station: the Halcon view is hidden, return mode is set and
                    // cannot be left, and codes come from the scanner or the text box.
                    this.pictureBox_display.Visible = false;
                    this.bl_mode = true;
                    this.Btn_Mode.Text = "退货模式";
                    this.Btn_Mode.Enabled = false;
                    isOnlyVedio = true;
                    this.textBox1.Enabled = true;
                    this.Btn_scan.Enabled = true;

                }
            }
            catch (ApplicationException)
            {
                MessageBox.Show("没有找到摄像头设备", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }          
        }
        /// <summary>
        /// 获取实时显示图
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Bitmap GetBitmap()
        {
            // Before the first video frame, a blank bitmap of the configured recording size is
            // returned so the writer gets a frame of the right size. After that Buffered itself is
            // returned, not a copy; show_video assigns a new bitmap to the field rather than
            // drawing into the one handed out.
            if (Buffered == null)
                return new Bitmap(SysConfig.SysConfigHelper.Instance().Image_X_Vedio, SysConfig.SysConfigHelper.Instance().Image_Y_Vedio);
          
            else
            {
                lock (BufferLock)
                {
                    return Buffered;
                }
            }
        }
        /// <summary>
        /// 视频实时显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        void show_video(object sender, NewFrameEventArgs eventArgs)
        {

            // Runs on AForge's capture thread for each recording-camera frame; the first frame
            // creates a placeholder of the configured size outside the lock.
            if (Buffered == null)
            {
                Buffered = new Bitmap(SysConfig.SysConfigHelper.Instance().Image_X_Vedio, SysConfig.SysConfigHelper.Instance().Image_Y_Vedio);
            }
            bool entered = false;
            try
            {
                // With a timeout of 0, a frame that arrives while a recorder holds BufferLock is
                // skipped instead of blocking the camera thread; otherwise a watermarked clone of
                // the frame, stamped with time and current code, becomes Buffered.
                Monitor.TryEnter(BufferLock, 0, ref entered);
                string text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\r\n" + curScanResult;
                if (entered)
                {
                    Buffered = WaterMarkHelper.AddWatermark((Bitmap)eventArgs.Frame.Clone(), text, (shuiyin_color));
               
                }
            }
            finally
            {
                if (entered) Monitor.Exit(BufferLock);
            }
            GC.Collect();
        }


        /// <summary>
        /// 启动对视频设备的捕获
        /// </summary>
        /// <param name="device">视频输入设备</param>
        public void CaptureVideo(DsDevice device)
        {
            // Builds and runs the barcode camera graph: source filter, a sample grabber set to
            // RGB24 that calls BufferCB, the capture format, the preview stream rendered through
            // the grabber, the frame size read back, the renderer window placed, then the graph
            // started. Any failure shows one message about USB bandwidth, security software or
            // codecs.
            int hr = 0;
            IBaseFilter sourceFilter = null;
            ISampleGrabber sampleGrabber = null;

            try
            {
                // 创建接口
                GetInterfaces();

                hr = captureGraphBuilder.SetFiltergraph(graphBuilder);
                DsError.ThrowExceptionForHR(hr);


                // 根据设备构建输入过滤
                sourceFilter = SelectCaptureDevice(device);

                // 添加到筛选器图
                hr = graphBuilder.AddFilter(sourceFilter, "Video Capture");
                DsError.ThrowExceptionForHR(hr);

                // 构建采样器
                sampleGrabber = (ISampleGrabber)new SampleGrabber();
                ConfigureSampleGrabber(sampleGrabber);
                hr = graphBuilder.AddFilter(sampleGrabber as IBaseFilter, "Frame Callback");
                DsError.ThrowExceptionForHR(hr);
                // The format must be set before RenderStream connects the pins; e.g. Image_X 4000
                // asks for 3264 x 2448 at 6 fps.
                if (SysConfig.SysConfigHelper.Instance().Image_X > IMAGE_X_MAX)
                {
                    SetConfigParams(captureGraphBuilder, sourceFilter, _previewFPS, IMAGE_X_MAX, IMAGE_Y_MAX);
                }
                else
                    SetConfigParams(captureGraphBuilder, sourceFilter, _previewFPS, SysConfig.SysConfigHelper.Instance().Image_X, SysConfig.SysConfigHelper.Instance().Image_Y);

                // 渲染流
                hr = captureGraphBuilder.RenderStream(PinCategory.Preview, MediaType.Video, sourceFilter, sampleGrabber as IBaseFilter, null);
                DsError.ThrowExceptionForHR(hr);
                // SaveSizeInfo needs the connected media type, so it follows RenderStream, whose
                // null last argument lets the graph add a default renderer; SetupVideoWindow then
                // places that renderer's window.
                SaveSizeInfo(sampleGrabber);

                // 设置视频窗口
                SetupVideoWindow();

                rot = new DsROTEntry(graphBuilder);

                hr = this.mediaControl.Run();
                DsError.ThrowExceptionForHR(hr);
            }
            catch
            {
                MessageBox.Show("USB带宽不足或者相机被杀毒软件拦截。\r\n解决方法：\r\n1. 请调整两个插口位置，请确保相机都插到主机自带的接口上，待相机驱动安装好后，重新打开软件。 \r\n2. 如果开启了杀毒软件，请关闭360等杀毒软件. \r\n3. 请检查是否安装了解码器。\r\n", "打开相机异常", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // The graph keeps its own references to the filters added to it, so the local
                // wrappers are released here on success and on failure.
                if (sourceFilter != null)
                {
                    Marshal.ReleaseComObject(sourceFilter);
                    sourceFilter = null;
                }
                if (sampleGrabber != null)
                {
                    Marshal.ReleaseComObject(sampleGrabber);
                    sampleGrabber = null;
                }
            }
        }


        /// <summary>
        /// 选择视频设备
        /// </summary>
        /// <returns></returns>
        public IBaseFilter SelectCaptureDevice(DsDevice device)
        {
            // Binds the device moniker to its IBaseFilter interface.
            object source = null;
            Guid iid = typeof(IBaseFilter).GUID;
            device.Mon.BindToObject(null, null, ref iid, out source);

            return (IBaseFilter)source;
        }

        /// <summary>
        /// 创建所需接口
        /// </summary>
        public void GetInterfaces()
        {
            // Creates the filter graph and the capture graph builder; the media control and the
            // video window are the graph object cast to those interfaces, so the four fields refer
            // to two COM objects.
            int hr = 0;

            // 创建图形构建器
            this.graphBuilder = (IFilterGraph2)new FilterGraph();

            // 创建捕获器构建器
            this.captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

            // 创建媒体控制器
            this.mediaControl = (IMediaControl)this.graphBuilder;

            // 创建视频窗口
            this.videoWindow = (IVideoWindow)this.graphBuilder;

            DsError.ThrowExceptionForHR(hr);
        }
        /// <summary>
        /// 关闭捕获过滤
        /// </summary>
        public void CloseInterfaces()
        {
            // Stops the graph, detaches its window from the form, removes the ROT entry and
            // releases the four interfaces; CaptureVideo would then need GetInterfaces again.
            if (this.mediaControl != null)
            {
                int hr = this.mediaControl.StopWhenReady();
                DsError.ThrowExceptionForHR(hr);
            }
            if (videoWindow != null)
            {
                videoWindow.put_Visible(OABool.False);
                videoWindow.put_Owner(IntPtr.Zero);
            }

            if (rot != null)
            {
                rot.Dispose();
                rot = null;
            }

            Marshal.ReleaseComObject(this.mediaControl); this.mediaControl = null;
            Marshal.ReleaseComObject(this.videoWindow); this.videoWindow = null;
            Marshal.ReleaseComObject(this.graphBuilder); this.graphBuilder = null;
            Marshal.ReleaseComObject(this.captureGraphBuilder); this.captureGraphBuilder = null;
        }

       

        /// <summary>
        /// 视频设备属性设置
        /// </summary>
        /// <param name="dev"></param>
        private void DisplayPropertyPage(IBaseFilter dev)
        {
            //得到属性页接口
            ISpecifyPropertyPages pPropPages = dev as ISpecifyPropertyPages;
            // A filter with ISpecifyPropertyPages gets a modal property frame owned by the form;
            // otherwise the VfW configuration dialog is tried, and failing that a message says
            // there is no page.
            int hr = 0;

            if (pPropPages == null)
            {
                IAMVfwCompressDialogs compressDialog = dev as IAMVfwCompressDialogs;
                if (compressDialog != null)
                {
                    hr = compressDialog.ShowDialog(VfwCompressDialogs.Config, IntPtr.Zero);
                    DsError.ThrowExceptionForHR(hr);
                }
                else
                {
                    MessageBox.Show("这个选项没有设置页面", "设置页面", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }
            else //有属性设置页
            {
                DirectShowLib.FilterInfo filterInfo;

                // 得到过滤信息和IUnknown接口指针
                hr = dev.QueryFilterInfo(out filterInfo);
                DsError.ThrowExceptionForHR(hr);

                DsCAUUID caGUID;
                // 得到属性页的CLSID
                hr = pPropPages.GetPages(out caGUID);
                DsError.ThrowExceptionForHR(hr);

                object filterInfoObject = dev;
                // 创建属性表
                hr = OleCreatePropertyFrame(this.Handle, 0, 0, filterInfo.achName, 1, ref filterInfoObject, caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero);
                DsError.ThrowExceptionForHR(hr);

                // filterInfoObject is dev itself, the form's filter that the next click opens
                // again, so it is not released here.

                // 释放资源
                if (filterInfo.pGraph != null)
                {
                    // QueryFilterInfo returns the graph with a reference added, and GetPages
                    // allocates the CLSID array with CoTaskMemAlloc, so both are given back here.
                    Marshal.ReleaseComObject(filterInfo.pGraph);
                }
                Marshal.FreeCoTaskMem(caGUID.pElems);

            }

        }
        /// <summary>
        /// Not called for this grabber, because SetCallback(this, 1) in ConfigureSampleGrabber
        /// selects BufferCB; it is present to satisfy ISampleGrabberCB.
        /// </summary>
        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }
        /// <summary>
        /// 设置摄像头视频采集的帧率
        /// </summary>
        /// <param name="capGraph">回调接口</param>
        /// <param name="capFilter">捕获过滤</param>
        /// <param name="iFrameRate">帧率</param>
        /// <param name="iWidth">视频宽</param>
        /// <param name="iHeight">视频高</param>
        private void SetConfigParams(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter, int iFrameRate, int iWidth, int iHeight)
        {
            // Reads the capture pin's current format, overwrites frame time, width and height
            // where the argument is positive, writes the format back and applies it. A zero or
            // negative argument keeps the device's value; 6 fps becomes 1666666 units of 100 ns.
            int hr;
            object o;

            // 查找捕获管脚和视频压缩匹配的接口
            hr = capGraph.FindInterface(PinCategory.Capture, MediaType.Video, capFilter, typeof(IAMStreamConfig).GUID, out o);
            AMMediaType media;
            IAMStreamConfig videoStreamConfig = o as IAMStreamConfig;
            if (videoStreamConfig == null)
            {
                throw new Exception("Failed to get IAMStreamConfig");
            }
            hr = videoStreamConfig.GetFormat(out media);
            DsError.ThrowExceptionForHR(hr);

            VideoInfoHeader v = new VideoInfoHeader();
            Marshal.PtrToStructure(media.formatPtr, v);

            // 设置帧率参数
            if (iFrameRate > 0)
            {
                v.AvgTimePerFrame = 10000000 / iFrameRate;
            }
            if (iWidth > 0)
            {
                v.BmiHeader.Width = iWidth;
            }
            if (iHeight > 0)
            {
                v.BmiHeader.Height = iHeight;
            }
            // Writes the changed header back into the format block owned by media, which
            // FreeAMMediaType later frees.
            Marshal.StructureToPtr(v, media.formatPtr, false);
            hr = videoStreamConfig.SetFormat(media);
            DsError.ThrowExceptionForHR(hr);

            DsUtils.FreeAMMediaType(media);
            media = null;
        }
        /// <summary>
        /// 保存视频大小信息
        /// </summary>
        /// <param name="sampleGrabber"></param>
        private void SaveSizeInfo(ISampleGrabber sampleGrabber)
        {
            // Reads the media type the grabber connected with and computes bytes per row as width
            // times bits per pixel / 8: 2592 wide at 24 bits gives 7776. DIB rows are padded to 4
            // bytes, and GDI+ wants the stride passed in BufferCB to be a multiple of 4, so this
            // holds when width times 3 is a multiple of 4, as it is for 2592.
            int hr;
            AMMediaType media = new AMMediaType();

            // 读取媒体信息
            hr = sampleGrabber.GetConnectedMediaType(media);
            DsError.ThrowExceptionForHR(hr);

            // 检查读取信息是否合法
            if ((media.formatType != FormatType.VideoInfo) || (media.formatPtr == IntPtr.Zero))
            {
                throw new NotSupportedException("Unknown Grabber Media Format");
            }
            VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
            // Uses the same capped width as CaptureVideo and BufferCB.
            if (SysConfig.SysConfigHelper.Instance().Image_X > IMAGE_X_MAX)
            {
                _previewStride = IMAGE_X_MAX * (videoInfoHeader.BmiHeader.BitCount / 8);
            }
            else
                _previewStride = SysConfig.SysConfigHelper.Instance().Image_X * (videoInfoHeader.BmiHeader.BitCount / 8);

            DsUtils.FreeAMMediaType(media);
            media = null;
        }

        public void SetupVideoWindow()
        {
            // Makes the renderer's window a child of pictureBox_hide and sizes it to that box.
            // pictureBox_hide has the same bounds as pictureBox_display and was added to Controls
            // after it, so the Halcon view sits in front of this preview.
            int hr = 0;

            // 设置父窗口
            hr = this.videoWindow.put_Owner(pictureBox_hide.Handle);
            DsError.ThrowExceptionForHR(hr);

            // 设置窗口界面
            hr = this.videoWindow.put_WindowStyle(WindowStyle.Child);
            DsError.ThrowExceptionForHR(hr);

            // 使窗口可见
            hr = this.videoWindow.put_Visible(OABool.True);
            DsError.ThrowExceptionForHR(hr);

            // 将视频窗口转移至规定矩形区
            System.Drawing.Rectangle rc = pictureBox_hide.ClientRectangle;
            hr = this.videoWindow.SetWindowPosition(0, 0, pictureBox_hide.Width, pictureBox_hide.Height);
            DsError.ThrowExceptionForHR(hr);
        }
        /// <summary>
        /// Asks for RGB24 video so the buffers match the Format24bppRgb used in BufferCB, and
        /// registers this form as the callback, with 1 selecting BufferCB, which receives a pointer
        /// to the frame bytes.
        /// </summary>
        private void ConfigureSampleGrabber(ISampleGrabber sampleGrabber)
        {
            int hr;
            AMMediaType media = new AMMediaType();
            media.majorType = MediaType.Video;
            media.subType = MediaSubType.RGB24;
            media.formatType = FormatType.VideoInfo;
            hr = sampleGrabber.SetMediaType(media);
            DsError.ThrowExceptionForHR(hr);

            DsUtils.FreeAMMediaType(media);
            media = null;

            hr = sampleGrabber.SetCallback(this, 1);
            DsError.ThrowExceptionForHR(hr);
        }



        /// <summary>
        /// Runs on the graph's streaming thread for each barcode frame, and decodeFinished is set
        /// while a frame is decoded, so frames arriving meanwhile return at once. The Bitmap wraps
        /// pBuffer without copying, so decoding and Dispose finish before the callback returns. The
        /// vertical flip turns the bottom-up DIB rows upright.
        /// </summary>
        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            if (!decodeFinished)
            {
                Bitmap srcImg = null;

                if (SysConfig.SysConfigHelper.Instance().Image_X > IMAGE_X_MAX)
                {
                    srcImg = new Bitmap(IMAGE_X_MAX, IMAGE_Y_MAX, _previewStride,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb, pBuffer);
                }
                else
                {
                    srcImg = new Bitmap(SysConfig.SysConfigHelper.Instance().Image_X, SysConfig.SysConfigHelper.Instance().Image_Y, _previewStride,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb, pBuffer);
                }
                srcImg.RotateFlip(RotateFlipType.Rotate180FlipX);

                decodeFinished = true;
                ReadFromFrame(srcImg);
                // The 50 ms pause holds the streaming thread, which spaces out the frames that
                // reach the decoder.
                Thread.Sleep(50);
                srcImg.Dispose();
                GC.Collect();
                // ReadFromFrame catches exceptions from its decoding steps, so a frame that fails
                // there still reaches this reset.
                decodeFinished = false;
            }
            return 0;
        }

        /// <summary>
        /// Paths of the latest code's video and picture, set by DoOutByYiZhanIndex and used by the
        /// picture saves in ReadFromFrame and SaveReturnsScreenshot.
        /// </summary>
        private string vedioPath = "";
        private string strPic_Path = "";

        /// <summary>
        /// Busy flag for BufferCB: true while one frame is being decoded.
        /// </summary>
        bool decodeFinished = false;

        // Local iconic variables 
        HObject ho_BarCodeRegions = null;

        // Local control variables 

        HTuple hv_BarCodeHandle = null, hv_DecodedDataStrings = new HTuple();
        /// <summary>
        /// Bar code and QR model handles are created once in BarcodeRegionInit; the other tuples
        /// receive each frame's results.
        /// </summary>
        HObject ho_SymbolXLDs = null;
        HTuple hv_QrCodeHandle = null, hv_ResultHandles = new HTuple();
        HTuple hv_QrcodedDataStrings = new HTuple();
        HTuple hv_Len = new HTuple();
        /// <summary>
        /// 读取码
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        private void ReadFromFrame(Bitmap bitmap)
        {
            // Decodes one barcode frame: shows it in the Halcon window, finds Code 128 and QR
            // codes, judges whether the first bar code has held still, and updates the lost-code
            // count. A changed set of valid codes starts DoOutByYiZhanIndex in packing mode, and a
            // pending AutoPictureReady signal saves this frame as the still picture.
            ho_BarCodeRegions.Dispose();
            ho_Image.Dispose();
            ho_Image_gray.Dispose();
            // Reset on every frame, so a steady result lasts just for the frame that found it; the
            // snapshot task polls this flag.
            blPicStable = false;
            try
            {
                Bitmap2HObject.Bitmap2HObjectBpp24(bitmap, out ho_Image);
                HOperatorSet.DispObj(ho_Image, hv_HwindowControlHandle);
                HOperatorSet.Rgb1ToGray(ho_Image, out ho_Image_gray);
                ScannedLists.Clear();
                HOperatorSet.FindBarCode(ho_Image_gray, out ho_BarCodeRegions, hv_BarCodeHandle,
                         "Code 128", out hv_DecodedDataStrings);
                HOperatorSet.AreaCenter(ho_BarCodeRegions, out hv_Area, out hv_Row, out hv_Col);
                if (hv_Row.Length > 0)
                {
                    // Jitter is flagged only when both row and column moved more than 3 pixels
                    // from the last centre found: from (500, 800), (503.5, 900) is jitter, while
                    // (502, 900) counts as steady. Only the first region is compared.
                    if (Math.Abs(hv_Row[0].D - point_pre_row) > 3 && Math.Abs(hv_Col[0].D - point_pre_col) > 3)
                    {
                        HOperatorSet.SetColor(HDevWindowStack.GetActive(), "red");
                        // The status text is placed 100 rows below the region's centre.
                        HOperatorSet.SetTposition(hv_HwindowControlHandle, hv_Row[0].D + 100, hv_Col[0].D);
                        HOperatorSet.WriteString(hv_HwindowControlHandle, "x抖动x");
                        blPicStable = false;
                    }
                    else
                    {
                        blPicStable = true;
                        HOperatorSet.SetColor(HDevWindowStack.GetActive(), "cyan");
                        HOperatorSet.SetTposition(hv_HwindowControlHandle, hv_Row[0].D + 100, hv_Col[0].D);
                        HOperatorSet.WriteString(hv_HwindowControlHandle, "【稳定】");
                    }
                    point_pre_row = hv_Row[0].D;
                    point_pre_col = hv_Col[0].D;
                }
                HOperatorSet.DispObj(ho_BarCodeRegions, hv_HwindowControlHandle);
                hv_Len = new HTuple(hv_DecodedDataStrings.TupleLength());
                if ((int)new HTuple(hv_Len.TupleGreater(0)) != 0)
                {
                    foreach (string s in hv_DecodedDataStrings.SArr)
                    {
                        // Each "-1-1-" is removed from a code that ends with it, e.g. "AB12-1-1-"
                        // becomes "AB12".
                        if (s.EndsWith("-1-1-"))
                        {
                            ScannedLists.Add(s.Replace("-1-1-", ""));
                        }
                        else
                        {
                            ScannedLists.Add(s);
                        }
                    }
                }
                HOperatorSet.FindDataCode2d(ho_Image_gray, out ho_SymbolXLDs, hv_QrCodeHandle,
                   new HTuple(), new HTuple(), out hv_ResultHandles, out hv_QrcodedDataStrings);
                HOperatorSet.DispObj(ho_SymbolXLDs, hv_HwindowControlHandle);

                hv_Len = new HTuple(hv_QrcodedDataStrings.TupleLength());
                if ((int)new HTuple(hv_Len.TupleGreater(0)) != 0)
                {
                    foreach (string s in hv_QrcodedDataStrings.SArr)
                    {
                        ScannedLists.Add(s);
                    }
                }
                if (ScannedLists.Count > 0)
                {
                    // Any code seen ends a loss and restarts the count.
                    lostBarcode = 0;
                    bl_lostbarcode = false;
                    List<string> qualified = NewQualifyLists(ScannedLists);
                    newQualifiedLists = qualified;
                    // preQualifiedLists holds the last sorted list, so frames showing the same
                    // codes start nothing; in return mode the list is remembered but no recording
                    // starts from the camera.
                    bool sequenceEqual = qualified.SequenceEqual(preQualifiedLists);
                    if (sequenceEqual == false)
                    {
                        preQualifiedLists = qualified;
                        if (!bl_mode)
                        {
                            Task.Run(() =>
                            {
                                DoOutByYiZhanIndex(qualified);
                            });
                        }
                    }
                }
                else
                {
                    lostBarcode++;
                    // Equality rather than at least 15, so the loss time is taken once, at the
                    // 15th empty frame in a row, while the count keeps growing.
                    if (lostBarcode == 15)
                    {
                        bl_lostbarcode = true;
                        dt_Time = DateTime.Now;
                    }
                }
                // Waits up to 20 ms for the snapshot signal; the picture is watermarked with the
                // current code and time, written to strPic_Path and shown in the preview.
                if (AutoPictureReady.WaitOne(20) == true)
                {                    
                    string text = curScanResult + "\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    Bitmap bit = new Bitmap(WaterMarkHelper.AddWatermark(bitmap, text, shuiyin_color));
                    ImageHelper.CompressImage(bit, strPic_Path, 99, 3000, true);
                    this.Invoke(new Action(() =>
                    {
                        if (File.Exists(strPic_Path))
                        {
                            Stream stream = File.Open(strPic_Path, FileMode.Open);
                            this.pictureBox_preview.Image = Image.FromStream(stream);
                            stream.Close();
                        }
                    }));
                    bit.Dispose();
                    // Reset so that one signal yields one picture.
                    AutoPictureReady.Reset();
                    blPicStable = false;
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Only blocks the calling thread for DelaySnapTime ms.
        /// </summary>
        private void MakeAutoSnapFlagFun()
        {
            Thread.Sleep(SysConfig.SysConfigHelper.Instance().DelaySnapTime);
            
        }

        #endregion

        /// <summary>
        /// 变量
        /// </summary>
        /// 

        private List<String> preQualifiedLists = new List<String>();

        /// <summary>
        /// Decode results of the current frame, cleared at the start of each decode;
        /// NewQualifyLists copies out of it.
        /// </summary>
        private List<String> ScannedLists = new List<String>();
        /// <summary>
        /// Latest accepted list, written by the decode thread, the scanner handler and
        /// Btn_scan_Click.
        /// </summary>
        private List<String> newQualifiedLists = new List<String>();
        /// <summary>
        /// Guards Buffered between show_video and the recorders, and keeps the stop tasks' Dispose
        /// calls from overlapping a write.
        /// </summary>
        private object BufferLock = new object();
        /// <summary>
        /// AreaCenter outputs, one entry per region found.
        /// </summary>
        HTuple hv_Area = new HTuple(), hv_Row = new HTuple(), hv_Col = new HTuple();
        /// <summary>
        /// 上一次扫描到条码记录的位置
        /// </summary>
        double point_pre_row, point_pre_col;
        /// <summary>
        /// 图片是否稳定
        /// </summary>
        bool blPicStable = false;
        /// <summary>
        /// 是否已丢失条码
        /// </summary>
        public bool bl_lostbarcode = false;

        /// <summary>
        /// Returning true marks Enter as handled, so no control on the form, the text box or a
        /// focused button included, acts on it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            { //回车
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 丢失条码
        /// </summary>
        private int lostBarcode = 0;

        /// <summary>
        /// Edits a row's remark: only a cell whose text differs from the row's code counts, which
        /// is the remark column unless the remark equals the code. The cell shows the new remark
        /// before the database is updated by code, and a failed update only shows a message.
        /// </summary>
        private void listView_history_MouseDoubleClick_1(object sender, MouseEventArgs e)
        {
            ListView curlistview = (ListView)sender;
            ListViewItem item = curlistview.GetItemAt(e.X, e.Y);
            ListViewItem.ListViewSubItem si = item.GetSubItemAt(e.X, e.Y);
            string str = si.Text;
            string SKU = item.Text;
            if (SKU != str)
            {
                frmAddRemark f = new frmAddRemark();

                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    string reMark = frmAddRemark._reMark;
                    si.Text = reMark;
                    //更新数据库
                    if (!DataManagement.UpdateRemarkByBarcode(reMark, SKU))
                    {
                        MessageBox.Show("备注修改失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Records each control's starting size for AutoSizeFormUtil before any resize, and starts
        /// listening to the scanner.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            AutoSizeFormUtil.controlInitializeSize(this);
            listener.Start();
        }

        /// <summary>
        /// Rescales the controls, then reopens the Halcon window, which keeps the size it was
        /// opened with, and reapplies the drawing settings and image part through
        /// BarcodeRegionInit.
        /// </summary>
        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            AutoSizeFormUtil.controlAutoSize(this);
            HOperatorSet.CloseWindow(hv_HwindowControlHandle);
            HOperatorSet.OpenWindow(0, 0, this.pictureBox_display.Width, this.pictureBox_display.Height,
                                 this.pictureBox_display.Handle, "visible", "", out hv_HwindowControlHandle);
            HDevWindowStack.Push(hv_HwindowControlHandle);
            BarcodeRegionInit();
        }


    }
}
