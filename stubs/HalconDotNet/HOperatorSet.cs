// Stand-in for HALCON's HalconDotNet, which no package registry here serves: the operators that this
// project calls. Images are held as 24-bit bitmaps; FindBarCode (Code 128) and FindDataCode2d
// (QR Code) hand the image to ZXing.Net and return every code found with its region. Window and
// drawing operators stand in for a renderer and draw nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using ZXing;

namespace HalconDotNet
{
    public class HOperatorSet
    {
        private static int windowCount = 0;

        public static void GenEmptyObj(out HObject emptyObject)
        {
            emptyObject = new HObject();
        }

        /// <summary>
        /// An image of byte channels stored interleaved from pixelPointer, each row padded to four
        /// bytes; colorFormat "bgr" is the order of a 24-bit bitmap.
        /// </summary>
        public static void GenImageInterleaved(out HObject imageRGB, HTuple pixelPointer, HTuple colorFormat, HTuple originalWidth, HTuple originalHeight,
            HTuple alignment, HTuple type, HTuple imageWidth, HTuple imageHeight, HTuple startRow, HTuple startColumn, HTuple bitsPerChannel, HTuple bitShift)
        {
            // The colorFormat, alignment, start and image size arguments are ignored here and
            // bytes are read as bgr; HALCON uses them for channel order, row padding and the part
            // to cut out.
            int width = (int)originalWidth, height = (int)originalHeight, stride = (width * 3 + 3) / 4 * 4;
            Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[width * 3];
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(pixelPointer.IP + y * stride, row, 0, row.Length);
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            }
            image.UnlockBits(data);
            imageRGB = new HObject { Image = image };
        }

        /// <summary>
        /// Unlike HALCON, which gives a one-channel image, this keeps a 24-bit bitmap with the
        /// weighted gray value, (blue×114 + green×587 + red×299) / 1000, written to all three
        /// bytes.
        /// </summary>
        public static void Rgb1ToGray(HObject RGBImage, out HObject grayImage)
        {
            Bitmap gray = (Bitmap)RGBImage.Image.Clone();
            Rectangle all = new Rectangle(0, 0, gray.Width, gray.Height);
            BitmapData data = gray.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] pixels = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int y = 0; y < data.Height; y++)
            {
                for (int i = y * data.Stride; i < y * data.Stride + data.Width * 3; i += 3)
                {
                    byte value = (byte)((pixels[i] * 114 + pixels[i + 1] * 587 + pixels[i + 2] * 299) / 1000);
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = value;
                }
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            gray.UnlockBits(data);
            grayImage = new HObject { Image = gray };
        }

        public static void CreateBarCodeModel(HTuple genParamName, HTuple genParamValue, out HTuple barCodeHandle)
        {
            barCodeHandle = new HTuple(BarcodeFormat.CODE_128.ToString());
        }

        /// <summary>
        /// ZXing always checks the Code 128 check character and needs no scan line settings.
        /// </summary>
        public static void SetBarCodeParam(HTuple barCodeHandle, HTuple genParamName, HTuple genParamValue)
        {
        }

        /// <summary>
        /// The symbolType is ignored and the handle always names QR Code, while HALCON builds a
        /// model of the symbol type asked for.
        /// </summary>
        public static void CreateDataCode2dModel(HTuple symbolType, HTuple genParamName, HTuple genParamValue, out HTuple dataCodeHandle)
        {
            dataCodeHandle = new HTuple(BarcodeFormat.QR_CODE.ToString());
        }

        /// <summary>
        /// The codeType is ignored and only Code 128 is read, whereas HALCON's codeType chooses the
        /// symbologies to search for.
        /// </summary>
        public static void FindBarCode(HObject image, out HObject symbolRegions, HTuple barCodeHandle, HTuple codeType, out HTuple decodedDataStrings)
        {
            Decode(image, barCodeHandle, out symbolRegions, out decodedDataStrings);
        }

        public static void FindDataCode2d(HObject image, out HObject symbolXLDs, HTuple dataCodeHandle, HTuple genParamName, HTuple genParamValue,
            out HTuple resultHandles, out HTuple decodedDataStrings)
        {
            Decode(image, dataCodeHandle, out symbolXLDs, out decodedDataStrings);
            resultHandles = new HTuple(Enumerable.Range(0, decodedDataStrings.Length).Cast<object>().ToArray());
        }

        /// <summary>
        /// Decodes every code of the handle's format; each region is the box around the code's
        /// result points.
        /// </summary>
        private static void Decode(HObject image, HTuple handle, out HObject regions, out HTuple decodedDataStrings)
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options.PossibleFormats = new List<BarcodeFormat> { (BarcodeFormat)Enum.Parse(typeof(BarcodeFormat), handle.S) };
            reader.Options.TryHarder = true;
            Result[] results = reader.DecodeMultiple(image.Image) ?? new Result[0];
            regions = new HObject();
            foreach (Result result in results)
            {
                float left = result.ResultPoints.Min(p => p.X), top = result.ResultPoints.Min(p => p.Y);
                regions.Regions.Add(Rectangle.FromLTRB((int)left, (int)top, (int)result.ResultPoints.Max(p => p.X) + 1, (int)result.ResultPoints.Max(p => p.Y) + 1));
            }
            decodedDataStrings = new HTuple(results.Select(r => (object)r.Text).ToArray());
        }

        /// <summary>
        /// Each region's area and centre (row, column).
        /// </summary>
        public static void AreaCenter(HObject regions, out HTuple area, out HTuple row, out HTuple column)
        {
            area = new HTuple(regions.Regions.Select(r => (object)(r.Width * r.Height)).ToArray());
            row = new HTuple(regions.Regions.Select(r => (object)(r.Top + r.Height / 2.0)).ToArray());
            column = new HTuple(regions.Regions.Select(r => (object)(r.Left + r.Width / 2.0)).ToArray());
        }

        public static void OpenWindow(HTuple row, HTuple column, HTuple width, HTuple height, HTuple fatherWindow, HTuple mode, HTuple machine, out HTuple windowHandle)
        {
            windowHandle = new HTuple(++windowCount);
        }

        public static void CloseWindow(HTuple windowHandle)
        {
        }

        public static void SetSystem(HTuple systemParameter, HTuple value)
        {
        }

        public static void SetWindowAttr(HTuple attributeName, HTuple attributeValue)
        {
        }

        public static void SetDraw(HTuple windowHandle, HTuple mode)
        {
        }

        public static void SetColor(HTuple windowHandle, HTuple color)
        {
        }

        public static void SetLineWidth(HTuple windowHandle, HTuple width)
        {
        }

        public static void SetPart(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
        }

        public static void SetTposition(HTuple windowHandle, HTuple row, HTuple column)
        {
        }

        public static void WriteString(HTuple windowHandle, HTuple stringVal)
        {
        }

        public static void DispObj(HObject objectVal, HTuple windowHandle)
        {
        }
    }

    public class HDevWindowStack
    {
        private static HTuple active = new HTuple();

        public static void Push(HTuple windowHandle)
        {
            active = windowHandle;
        }

        public static HTuple GetActive()
        {
            return active;
        }
    }
}
