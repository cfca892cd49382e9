// Stand-in for HALCON's HalconDotNet, which no package registry here serves: an iconic object, here
// an image or a set of regions (rectangles).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace HalconDotNet
{
    public class HObject : IDisposable
    {
        internal Bitmap Image = null;
        internal List<Rectangle> Regions = new List<Rectangle>();

        public void Dispose()
        {
            Image?.Dispose();
            Image = null;
        }
    }
}
