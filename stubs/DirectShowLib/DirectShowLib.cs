// Stand-in for DirectShowLib, which no package registry here serves, and for DirectShow itself, which
// does not exist here: only the types and members that this project calls. The capture devices are
// the stand-in cameras of StubCamera. A graph joins a capture source to a sample grabber; after Run
// the source's current format (IAMStreamConfig.SetFormat) decides the frame size and rate, and each
// frame reaches the grabber's ISampleGrabberCB.BufferCB as a bottom-up buffer of that size. The
// pixels are laid out as Mono's System.Drawing (libgdiplus) reads a 24-bit bitmap made over a
// caller's buffer: four bytes a pixel (blue, green, red, unused), so the connected format says 32
// bits a pixel and the program's row stride fits; three-byte pixels would come out skewed there.
// Video windows are a renderer and do nothing; the sources have no property pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using StubCamera;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = Guid.NewGuid();
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = Guid.NewGuid();
        public static readonly Guid Preview = Guid.NewGuid();
    }

    public static class MediaType
    {
        public static readonly Guid Video = Guid.NewGuid();
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB24 = Guid.NewGuid();
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = Guid.NewGuid();
    }

    public enum OABool
    {
        False = 0,
        True = -1
    }

    public enum WindowStyle
    {
        Child = 0x40000000
    }

    public enum VfwCompressDialogs
    {
        Config = 1
    }

    public struct FilterInfo
    {
        public string achName;
        public object pGraph;
    }

    public struct DsCAUUID
    {
        public int cElems;
        public IntPtr pElems;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Width;
        public int Height;
        public short BitCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public Guid formatType;
        public IntPtr formatPtr;
    }

    public interface IBaseFilter
    {
        int QueryFilterInfo(out FilterInfo pInfo);
    }

    public interface ISpecifyPropertyPages
    {
        int GetPages(out DsCAUUID pPages);
    }

    public interface IAMVfwCompressDialogs
    {
        int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd);
    }

    public interface IMediaSample
    {
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType pmt);
        int GetConnectedMediaType(AMMediaType pmt);
        int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
    }

    public interface IAMStreamConfig
    {
        int SetFormat(AMMediaType pmt);
        int GetFormat(out AMMediaType pmt);
    }

    public interface IMediaControl
    {
        int Run();
        int StopWhenReady();
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr Owner);
        int put_WindowStyle(WindowStyle WindowStyle);
        int put_Visible(OABool Visible);
        int SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    public interface IFilterGraph2
    {
        int AddFilter(IBaseFilter pFilter, string pName);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IFilterGraph2 pfg);
        int FindInterface(Guid pCategory, Guid pType, IBaseFilter pbf, Guid riid, out object ppint);
        int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("DirectShow error", hr);
            }
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mt)
        {
            if (mt.formatPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mt.formatPtr);
                mt.formatPtr = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// There is no running object table here.
    /// </summary>
    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph2 graph)
        {
        }

        public void Dispose()
        {
        }
    }

    public class DsDevice
    {
        public string Name { get; private set; }
        public DsMoniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            return Camera.All().Select(c => new DsDevice { Name = c.Name, Mon = new DsMoniker(c) }).ToArray();
        }
    }

    public class DsMoniker
    {
        private readonly Camera camera;

        internal DsMoniker(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>
        /// Binds to a new capture source filter for the camera.
        /// </summary>
        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            ppvResult = new CaptureSource(camera);
        }
    }

    /// <summary>
    /// DirectShow filters are COM objects, and the project hands them to Marshal.ReleaseComObject,
    /// which refuses anything else. Filters therefore extend this COM class: each one's creation
    /// callback gives Mono a managed IUnknown instead of a COM server. Mono warns once, on the
    /// first filter, that it cannot resolve this class's constructor; the filter works all the same.
    /// </summary>
    [ComImport, Guid("5e4a8d2b-3c71-4f0a-9b6e-2d8f1a7c4e90")]
    public abstract class DsComObject
    {
    }

    /// <summary>
    /// A camera's capture filter. Mono reaches these COM objects' members through a proxy that
    /// passes on method calls but not field access, so each filter's fields are used by its own
    /// methods alone.
    /// </summary>
    internal class CaptureSource : DsComObject, IBaseFilter, IAMStreamConfig
    {
        static CaptureSource()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(CreateIUnknown);
        }

        private readonly Camera camera;
        private readonly VideoInfoHeader format = new VideoInfoHeader
        {
            AvgTimePerFrame = 10000000 / 30,
            BmiHeader = new BitmapInfoHeader { Width = 640, Height = 480, BitCount = 32 }
        };

        internal CaptureSource(Camera camera)
        {
            this.camera = camera;
        }

        internal static IntPtr CreateIUnknown(IntPtr aggregator)
        {
            return Marshal.GetIUnknownForObject(new object());
        }

        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo { achName = camera.Name };
            return 0;
        }

        public int GetFormat(out AMMediaType pmt)
        {
            pmt = MediaTypeOfFormat();
            return 0;
        }

        public int SetFormat(AMMediaType pmt)
        {
            Marshal.PtrToStructure(pmt.formatPtr, format);
            return 0;
        }

        internal AMMediaType MediaTypeOfFormat()
        {
            AMMediaType media = new AMMediaType
            {
                majorType = MediaType.Video,
                subType = MediaSubType.RGB24,
                formatType = FormatType.VideoInfo,
                formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VideoInfoHeader)))
            };
            Marshal.StructureToPtr(format, media.formatPtr, false);
            return media;
        }

        /// <summary>
        /// Hands a bottom-up copy of each frame, in the current format, to the callback's BufferCB
        /// while running() holds.
        /// </summary>
        internal void Run(ISampleGrabberCB callback, Func<bool> running)
        {
            int width = format.BmiHeader.Width;
            int height = format.BmiHeader.Height;
            int rowBytes = width * 4;
            DateTime start = DateTime.Now;
            Camera.Run((int)(format.AvgTimePerFrame / 10000), () =>
            {
                if (!running())
                {
                    return false;
                }
                IntPtr buffer = Marshal.AllocHGlobal(rowBytes * height);
                byte[] row = new byte[rowBytes];
                using (Bitmap frame = camera.NextFrame(new Size(width, height)))
                {
                    BitmapData data = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, rowBytes);
                        Marshal.Copy(row, 0, buffer + (height - 1 - y) * rowBytes, rowBytes);
                    }
                    frame.UnlockBits(data);
                }
                callback?.BufferCB((DateTime.Now - start).TotalSeconds, buffer, rowBytes * height);
                Marshal.FreeHGlobal(buffer);
                return true;
            });
        }
    }

    public class SampleGrabber : DsComObject, ISampleGrabber, IBaseFilter
    {
        static SampleGrabber()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(CaptureSource.CreateIUnknown);
        }

        private CaptureSource source = null;
        private ISampleGrabberCB callback = null;

        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo { achName = "Sample Grabber" };
            return 0;
        }

        /// <summary>
        /// The grabber always delivers RGB24 video.
        /// </summary>
        public int SetMediaType(AMMediaType pmt)
        {
            return 0;
        }

        public int GetConnectedMediaType(AMMediaType pmt)
        {
            AMMediaType media = source.MediaTypeOfFormat();
            pmt.majorType = media.majorType;
            pmt.subType = media.subType;
            pmt.formatType = media.formatType;
            pmt.formatPtr = media.formatPtr;
            return 0;
        }

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
        {
            callback = pCallback;
            return 0;
        }

        internal void Connect(CaptureSource captureSource)
        {
            source = captureSource;
        }

        internal void Run(Func<bool> running)
        {
            source.Run(callback, running);
        }
    }

    /// <summary>
    /// A filter graph, its media control and its video window (a renderer: its calls do nothing).
    /// </summary>
    public class FilterGraph : IFilterGraph2, IMediaControl, IVideoWindow
    {
        private readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        private volatile bool running = false;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            filters.Add(pFilter);
            return 0;
        }

        public int Run()
        {
            running = true;
            foreach (SampleGrabber grabber in filters.OfType<SampleGrabber>())
            {
                grabber.Run(() => running);
            }
            return 0;
        }

        public int StopWhenReady()
        {
            running = false;
            return 0;
        }

        public int put_Owner(IntPtr Owner) => 0;

        public int put_WindowStyle(WindowStyle WindowStyle) => 0;

        public int put_Visible(OABool Visible) => 0;

        public int SetWindowPosition(int Left, int Top, int Width, int Height) => 0;
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        public int SetFiltergraph(IFilterGraph2 pfg) => 0;

        /// <summary>
        /// A filter is its own stream configuration.
        /// </summary>
        public int FindInterface(Guid pCategory, Guid pType, IBaseFilter pbf, Guid riid, out object ppint)
        {
            ppint = pbf;
            return 0;
        }

        /// <summary>
        /// Connects the source to the sample grabber that stands in the compressor's place.
        /// </summary>
        public int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            ((SampleGrabber)pfCompressor).Connect((CaptureSource)pSource);
            return 0;
        }
    }
}
