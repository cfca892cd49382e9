using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PictureHelper
{
    public class ImageHelper
    {
        /// <summary>
        /// Saves the image as a JPEG of that quality, then again at lower quality while the file is
        /// larger than maxSizeKB. With overwrite false an existing file is kept and false returned.
        /// </summary>
        public static bool CompressImage(Bitmap image, string path, int quality, int maxSizeKB, bool overwrite)
        {
            if (File.Exists(path) && !overwrite)
            {
                return false;
            }
            ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
            do
            {
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                    image.Save(path, jpeg, parameters);
                }
                quality -= 10;
            }
            while (new FileInfo(path).Length > maxSizeKB * 1024L && quality > 0);
            return true;
        }
    }
}
