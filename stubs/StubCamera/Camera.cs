// Stand-in for the USB camera hardware, shared by the AForge and DirectShowLib replacements.
// The cameras attached are the sub-folders of the folder named by the environment variable
// STUB_CAMERA_DIR; a camera's name is its folder's name and its frames are the image files in that
// folder, in name order, looped. The folder is read again for every frame, so adding or removing an
// image is like holding a parcel up to the camera or taking it away. No variable or no folder: no
// cameras. Its zoom control keeps the value it is given and says each change on standard output.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;

namespace StubCamera
{
    public class Camera
    {
        public static readonly Size[] FrameSizes = { new Size(640, 480), new Size(1280, 720), new Size(1920, 1080) };
        public const int ZoomMin = 0, ZoomMax = 100, ZoomStep = 1, ZoomDefault = 0;
        private static readonly string[] ImageExtensions = { ".bmp", ".jpg", ".jpeg", ".png" };
        private static readonly Dictionary<string, int> zooms = new Dictionary<string, int>();
        private int frameIndex = 0;

        public Camera(string folder)
        {
            Folder = folder;
            Name = Path.GetFileName(folder);
        }

        public string Folder { get; }
        public string Name { get; }

        /// <summary>
        /// The cameras attached, in name order.
        /// </summary>
        public static Camera[] All()
        {
            string dir = Environment.GetEnvironmentVariable("STUB_CAMERA_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return new Camera[0];
            }
            return Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal).Select(d => new Camera(d)).ToArray();
        }

        public int Zoom
        {
            get { lock (zooms) return zooms.TryGetValue(Name, out int value) ? value : ZoomDefault; }
            set
            {
                lock (zooms) zooms[Name] = value;
                Console.WriteLine("Camera " + Name + ": zoom " + value);
            }
        }

        /// <summary>
        /// The next image scaled to size, as a 24-bit frame; black when there is no image or it
        /// cannot be read at that moment.
        /// </summary>
        public Bitmap NextFrame(Size size)
        {
            Bitmap frame = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            string[] files = Directory.Exists(Folder) ? Directory.GetFiles(Folder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.Black);
                try
                {
                    if (files.Length > 0)
                    {
                        using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(files[frameIndex++ % files.Length]))))
                        {
                            g.DrawImage(image, 0, 0, size.Width, size.Height);
                        }
                    }
                }
                catch (Exception)
                {
                    // The image was being written or taken away: this frame stays black.
                }
            }
            return frame;
        }

        /// <summary>
        /// Calls frame every interval milliseconds on a background thread until it returns false.
        /// </summary>
        public static void Run(int interval, Func<bool> frame)
        {
            new Thread(() =>
            {
                while (frame())
                {
                    Thread.Sleep(interval);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
