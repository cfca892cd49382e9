// Stand-in for OpenCvSharp4.Extensions, which no package registry here serves: the one conversion
// that this project calls, on the served OpenCvSharp4.
using System.Drawing;
using System.Drawing.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>
        /// A BGR Mat of the bitmap's pixels.
        /// </summary>
        public static Mat ToMat(Bitmap src)
        {
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                using (Mat view = Mat.FromPixelData(src.Height, src.Width, MatType.CV_8UC3, data.Scan0, data.Stride))
                {
                    return view.Clone();
                }
            }
            finally
            {
                src.UnlockBits(data);
            }
        }
    }
}
