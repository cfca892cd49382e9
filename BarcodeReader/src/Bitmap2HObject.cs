/*
 * Converts a 24-bit bitmap into a HALCON colour image by handing the locked pixel buffer straight
 * to HALCON's interleaved-image constructor.
 */
using System.Drawing;
using System.Drawing.Imaging;
using HalconDotNet;

namespace PictureHelper
{
    public class Bitmap2HObject
    {
        /// <summary>
        /// A 24-bit bitmap to a HALCON colour image.
        /// </summary>
        public static void Bitmap2HObjectBpp24(Bitmap bmp, out HObject image)
        {
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // GDI+ stores 24-bit pixels as blue, green, red, which is why the next call reads them
            // as bgr.
            BitmapData srcBmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            HOperatorSet.GenImageInterleaved(out image, srcBmpData.Scan0, "bgr", bmp.Width, bmp.Height, -1, "byte", bmp.Width, bmp.Height, 0, 0, -1, 0);
            // Scan0 is valid only while the bits are locked, so unlocking must wait until HALCON
            // has read them.
            bmp.UnlockBits(srcBmpData);
        }
    }
}
