// Stand-in for AForge.Controls (AForge.NET), which no package registry here serves: a control that
// shows the frames of its video source, with the members that this project calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        private readonly object frameLock = new object();
        private Bitmap currentFrame = null;

        public VideoSourcePlayer()
        {
            DoubleBuffered = true;
        }

        public IVideoSource VideoSource { get; set; }

        public void Start()
        {
            VideoSource.NewFrame += (sender, eventArgs) =>
            {
                lock (frameLock)
                {
                    currentFrame?.Dispose();
                    currentFrame = (Bitmap)eventArgs.Frame.Clone();
                }
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(Invalidate));
                }
            };
        }

        /// <summary>
        /// A copy of the frame on show, or null before the first one.
        /// </summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (frameLock)
            {
                return currentFrame == null ? null : (Bitmap)currentFrame.Clone();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (frameLock)
            {
                if (currentFrame != null)
                {
                    e.Graphics.DrawImage(currentFrame, ClientRectangle);
                }
            }
            base.OnPaint(e);
        }
    }
}
