using System.Collections.Generic;
 

namespace ScaleDataLib
{
    /// <summary>
    /// One station configuration record; switch fields are held as int rather than bool.
    /// </summary>
    public class ConfigItem
    {
        



        /// <summary>
        /// id
        /// </summary>
        public string UUID { get; set; }

        public string EXPRESSTYPE { get; set; }

        public int AUTOEXPLOSURE { get; set; }

        /// <summary>
        /// Only meaningful when AUTOEXPLOSURE is off.
        /// </summary>
        public int EXPLOSURETIME { get; set; }

        public int GAINVALUE { get; set; }

        public int CONTRASTVALUE { get; set; }

        public int SHARPNESSVALUE { get; set; }

        public int SWITCHSOUND { get; set; }

        public int MAXWEBS { get; set; }

        /// <summary>
        /// 条码类型- Debug_Barcode_Type
        /// </summary>
        public int SCANBARCODETYPE { get; set; }

        /// <summary>
        /// 单条数- Debug_BarCode_Line
        /// </summary>
        public int SCANLINEAMOUNT { get; set; }

        /// <summary>
        /// 拍照延时- Debug_Photograph_Delay
        /// </summary>
        public int DELAYSNAPTIME { get; set; }

        /// <summary>
        /// 扫描延时- Debug_Scan_Delay
        /// </summary>
        public int DELAYSCANTIME { get; set; }

        /// <summary>
        /// 保存照片- Debug_Save_Picture
        /// </summary>
        public int SWITCHSAVEPIC { get; set; }

        /// <summary>
        /// 保存合成图- MergePic
        /// </summary>
        public int MERGEPIC { get; set; }

        /// <summary>
        /// 保存图片位置- Debug_Save_Picture_Path
        /// </summary>
        public string SAVEPIC_PATH { get; set; }

        /// <summary>
        /// 图像X轴偏移- Debug_Camera_XPosition
        /// </summary>
        public int IMAGE_X { get; set; }

        /// <summary>
        /// 图像Y轴偏移- Debug_Camera_YPosition
        /// </summary>
        public int IMAGE_Y { get; set; }

        /// <summary>
        /// EM帧率- Debug_Camera_Framerate
        /// </summary>
        public int IMAGE_FRAMERATE { get; set; }

        /// <summary>
        /// 图像X轴偏移-头像- Debug_Camera_XPosition_Face
        /// </summary>
        public int IMAGE_X_FACE { get; set; }

        /// <summary>
        /// 图像Y轴偏移-头像- Debug_Camera_YPosition_Face
        /// </summary>
        public int IMAGE_Y_FACE { get; set; }

        /// <summary>
        /// EM帧率-头像- Debug_Camera_Framerate_Face
        /// </summary>
        public int IMAGE_FRAMERATE_FACE { get; set; }

        /// <summary>
        /// 压缩等级- Debug_Photograph_Compression
        /// </summary>
        public int YASUOLEVEL { get; set; }

        /// <summary>
        /// 空白跳过开关- Debug_Blank_Jump
        /// </summary>
        public int ENABLE_MMYZ_FILTER { get; set; }

        /// <summary>
        /// 标题- Title
        /// </summary>
        public string TITLE { get; set; }
        /// <summary>
        /// 授权编号- KhSjh
        /// </summary>
        public string LICENSE { get; set; }

        /// <summary>
        /// 条码PID- Debug_Barcode_PID
        /// </summary>
        public string SCANNERCAM_PID { get; set; }

        /// <summary>
        /// 拍照PID- Debug_Photograph_PID
        /// </summary>
        public string SNAPCAM_PID { get; set; }

        /// <summary>
        /// 用户名- UserName
        /// </summary>
        public string USERNAME { get; set; }

        /// <summary>
        /// 密码- Password
        /// </summary>
        public string USERPSW { get; set; }

        /// <summary>
        /// 联系电话- TelNum
        /// </summary>
        public string TELNUM { get; set; }

        /// <summary>
        /// 已登录次数- LoginTimes
        /// </summary>
        public string LOGINTIMES { get; set; }

        /// <summary>
        /// 登录状态- LoginStatus
        /// </summary>
        public string LOGINSTATUS { get; set; }

        /// <summary>
        /// 最后登录时间- LastLoginTimes
        /// </summary>
        public string LASTLOGINTIMES { get; set; }

        /// <summary>
        /// 归属站点- BelongSid
        /// </summary>
        public string BELONGSID { get; set; }


    }

    /// <summary>
    /// Wrapper for the whole set of configuration records.
    /// </summary>
    public class Config_ALL
    {
        /// <summary>
        /// Null unless assigned; an empty list means no configuration records.
        /// </summary>
        public List<ConfigItem> RM { get; set; }
    }
}
