using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PictureHelper
{
    public class WaterMarkHelper
    {
        /// <summary>
        /// Returns a copy of the image with the text drawn at its top left in that colour. A copy,
        /// because libgdiplus draws a bitmap that wraps a caller's buffer (a camera frame) as blank.
        /// </summary>
        public static Bitmap AddWatermark(Bitmap bitmap, string text, Color color)
        {
            Bitmap marked = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(marked))
            using (Font font = new Font("微软雅黑", Math.Max(12, bitmap.Height / 30), FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, 10, 10);
            }
            return marked;
        }
    }
}
