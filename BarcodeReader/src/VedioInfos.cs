using System;
using OpenCvSharp;

namespace Common_Lib.CommonPara
{
    /// <summary>
    /// One recording: its order, its file and writer, and how far it has got.
    /// </summary>
    public class VedioInfos
    {
        public string barcode { get; set; }
        public string vedioPath { get; set; }
        public VideoWriter vedioWriter { get; set; }
        public DateTime Time_start { get; set; }
        // 是否正在录制
        public bool bl_record { get; set; }
        // 是否已亮灭灯
        public bool Zoomed { get; set; }
        // 退货模式是否已结束录制
        public bool bl_Finished { get; set; }
    }
}
