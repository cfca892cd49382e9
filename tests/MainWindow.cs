using System;
using System.Drawing;
using System.IO;
using BarcodeReader;
using Common;
using OpenCvSharp;
using SysConfig;
using Translation;
using USBCameraHelper;
using ZXing;
using ZXing.Common;

namespace Tests
{
    /// <summary>
    /// The main window as the splash opens it once the licence step is behind it, with stand-in
    /// cameras under a test folder; opened once for every test that needs it.
    /// </summary>
    public static class MainWindow
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "BarcodeReaderTests");
        public static readonly string Cameras = Path.Combine(Folder, "cameras");
        public static string ScanCamera;
        public static FrmMain Form { get; } = Open();

        /// <summary>
        /// The shipped settings, with short times and the test folder for pictures.
        /// </summary>
        public static void LoadSettings()
        {
            SysConfigHelper config = SysConfigHelper.Instance();
            config.LoadCamParam_Local();
            config.LoadSysParam_Local();
            config.SavePic_Path = Path.Combine(Folder, "pictures");
            config.PushExpressTimes = 1;
            config.ScanDelayTimes = 1;
            config.ZoomTime = 1;
            config.TuiHuoRecordTimes = 3;
        }

        private static FrmMain Open()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            File.WriteAllText(FileHelper.Instance().ENV_READY_FILE, "0");
            LoadSettings();
            ScanCamera = Path.Combine(Cameras, SysConfigHelper.Instance().ScannerCam_PID);
            string videoCamera = Path.Combine(Cameras, SysConfigHelper.Instance().VedioCam_PID);
            Directory.CreateDirectory(ScanCamera);
            Directory.CreateDirectory(videoCamera);
            using (Bitmap frame = new Bitmap(640, 480))
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.SteelBlue);
                frame.Save(Path.Combine(videoCamera, "bench.png"));
            }
            Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", Cameras);
            return Ui.Run(() =>
            {
                USBCam.Instance();
                using (Loading loading = new Loading())
                {
                    Ui.Call(loading, "ConnectCam");
                    FrmMain.expressFilter = new Filter(Filter.ExpressType.Local);
                    Ui.Call(loading, "CheckPictureFolder");
                }
                FrmMain form = new FrmMain();
                form.Show();
                return form;
            });
        }

        public static string NewOrder(string prefix) => prefix + DateTime.Now.ToString("MMddHHmmssfff");

        /// <summary>
        /// Holds a parcel with the order's Code 128 label up to the barcode camera.
        /// </summary>
        public static void ShowCode(string code)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = 900, Height = 240, Margin = 40, PureBarcode = true }
            };
            using (Bitmap frame = new Bitmap(1280, 720))
            using (Graphics g = Graphics.FromImage(frame))
            using (Bitmap label = writer.Write(code))
            {
                g.Clear(Color.White);
                g.DrawImage(label, 190, 240);
                frame.Save(Path.Combine(Folder, "code.png"));
            }
            File.Move(Path.Combine(Folder, "code.png"), Path.Combine(ScanCamera, "code.png"));
        }

        public static void TakeCodeAway()
        {
            File.Delete(Path.Combine(ScanCamera, "code.png"));
        }

        /// <summary>
        /// The number of frames in a closed, playable video; 0 while it is missing or still open.
        /// </summary>
        public static int VideoFrames(string path)
        {
            if (!File.Exists(path))
            {
                return 0;
            }
            using (VideoCapture capture = new VideoCapture(path))
            {
                return capture.IsOpened() ? capture.FrameCount : 0;
            }
        }
    }
}
