// Stand-in for AForge.Video.DirectShow (AForge.NET), which no package registry here serves: only the
// members that this project calls. The video input devices are the stand-in cameras of StubCamera;
// a device's moniker string is its folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StubCamera;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = Guid.NewGuid();
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>
    /// The devices of a category; video input devices are the only category here.
    /// </summary>
    public class FilterInfoCollection : IEnumerable
    {
        private readonly List<FilterInfo> devices;

        public FilterInfoCollection(Guid category)
        {
            devices = Camera.All().Select(c => new FilterInfo(c.Name, c.Folder)).ToList();
        }

        public int Count => devices.Count;

        public FilterInfo this[int index] => devices[index];

        public IEnumerator GetEnumerator() => devices.GetEnumerator();
    }

    public class VideoCapabilities
    {
        public VideoCapabilities(Size frameSize)
        {
            FrameSize = frameSize;
        }

        public Size FrameSize { get; }
    }

    /// <summary>
    /// Zoom is the only camera control here.
    /// </summary>
    public enum CameraControlProperty
    {
        Zoom
    }

    public enum CameraControlFlags
    {
        Manual
    }

    public class VideoCaptureDevice : IVideoSource
    {
        private const int FRAME_INTERVAL = 100;
        private readonly Camera camera;

        public VideoCaptureDevice(string deviceMoniker)
        {
            camera = new Camera(deviceMoniker);
            VideoCapabilities = Camera.FrameSizes.Select(s => new VideoCapabilities(s)).ToArray();
        }

        public VideoCapabilities[] VideoCapabilities { get; }

        public VideoCapabilities VideoResolution { get; set; }

        public event NewFrameEventHandler NewFrame;

        /// <summary>
        /// Delivers a frame of the chosen resolution every 100 ms to the NewFrame handlers.
        /// </summary>
        public void Start()
        {
            Camera.Run(FRAME_INTERVAL, () =>
            {
                using (Bitmap frame = camera.NextFrame((VideoResolution ?? VideoCapabilities[0]).FrameSize))
                {
                    NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                }
                return true;
            });
        }

        public bool SetCameraProperty(CameraControlProperty property, int value, CameraControlFlags controlFlags)
        {
            camera.Zoom = value;
            return true;
        }

        public bool GetCameraPropertyRange(CameraControlProperty property, out int minValue, out int maxValue, out int stepSize, out int defaultValue, out CameraControlFlags controlFlags)
        {
            minValue = Camera.ZoomMin;
            maxValue = Camera.ZoomMax;
            stepSize = Camera.ZoomStep;
            defaultValue = Camera.ZoomDefault;
            controlFlags = CameraControlFlags.Manual;
            return true;
        }
    }
}
