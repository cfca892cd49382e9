using AForge.Video.DirectShow;

namespace USBCameraHelper
{
    /// <summary>
    /// The video (capture) camera's zoom control, which the program uses to switch the light.
    /// </summary>
    public class CamParamHelper
    {
        /// <summary>
        /// The video camera, or null when it is not attached.
        /// </summary>
        private static VideoCaptureDevice CaptureCamera()
        {
            foreach (FilterInfo device in new FilterInfoCollection(FilterCategory.VideoInputDevice))
            {
                if (device.Name == USBCam.Instance().CAM_DEVICE_CAPTURE_NAME)
                {
                    return new VideoCaptureDevice(device.MonikerString);
                }
            }
            return null;
        }

        public static void SetCamParam_Zoom(int value)
        {
            CaptureCamera()?.SetCameraProperty(CameraControlProperty.Zoom, value, CameraControlFlags.Manual);
        }

        public static void GetCamParam_ZoomMax(out int minValue, out int maxValue, out int stepValue, out int defaultValue)
        {
            minValue = maxValue = stepValue = defaultValue = 0;
            CaptureCamera()?.GetCameraPropertyRange(CameraControlProperty.Zoom, out minValue, out maxValue, out stepValue, out defaultValue, out CameraControlFlags flags);
        }
    }
}
