using AForge.Video.DirectShow;

namespace USBCameraHelper
{
    /// <summary>
    /// The two cameras' models, as the camera settings name them, and the video camera's zoom range.
    /// </summary>
    public class USBCam
    {
        private static USBCam singleton = null;
        public static USBCam Instance()
        {
            if (singleton == null)
            {
                singleton = new USBCam();
            }
            return singleton;
        }

        // 扫描相机型号
        public string CAM_DEVICE_BARCODE_NAME { get; } = SysConfig.SysConfigHelper.Instance().ScannerCam_PID;

        // 录像相机型号
        public string CAM_DEVICE_CAPTURE_NAME { get; } = SysConfig.SysConfigHelper.Instance().VedioCam_PID;

        // 录像相机电子变焦范围
        public int ZoomMinValue { get; set; }
        public int ZoomMaxValue { get; set; }
        public int ZoomStepValue { get; set; }
        public int ZoomDefaultValue { get; set; }

        /// <summary>
        /// The index of the capability with that frame size, or 0 (the first) when none has it.
        /// </summary>
        public int GetIndexOfResolution(int x, int y, VideoCapabilities[] capabilities)
        {
            for (int i = 0; i < capabilities.Length; i++)
            {
                if (capabilities[i].FrameSize.Width == x && capabilities[i].FrameSize.Height == y)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
