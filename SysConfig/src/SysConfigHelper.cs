/*
 * Holds the device's settings as properties on one shared instance, filled from and written back
 * to key/value files through INIHelper. Most settings live in the file named by FileHelper's
 * SYS_CONFIG_FILE_NAME, the license in LICENSE_NAME and the camera identifiers in CAM_CONF_FILE.
 * Callers should run the load methods before reading the properties, which until then hold their
 * defaults (zero, null, false). Every load and save method catches any exception and reports it
 * only as a false return, so properties or files can be left partly updated.
 */
using System;
using Common;

namespace SysConfig
{
	public class SysConfigHelper
	{
		private static SysConfigHelper singleton = null;
		/// <summary>
		/// Creates the object on the first call and returns that same object afterwards, so
		/// settings loaded through it are seen by every caller that uses Instance().
		/// </summary>
		public static SysConfigHelper Instance()
		{
			if(singleton == null)
			{
				singleton = new SysConfigHelper();
			}
			return singleton;
		}

		// 当前设备联网状态
		public bool NetWorkStatus {get; set;}

		// license授权码
		public string License {get; set;}

		// 摄像头配置 - 拍照分辨率
		public int Image_X {get; set;}
		public int Image_Y {get; set;}
		public int Image_FrameRate {get; set;}


		// 摄像头配置 - 视频分辨率
		public int Image_X_Vedio {get; set;}
		public int Image_Y_Vedio {get; set;}


		// 扫描摄像头型号
		public string ScannerCam_PID {get; set;}

		// 视频摄像头型号
		public string VedioCam_PID {get; set;}


		// 电子变焦 - 最大值
		public int ZoomMax { get; set;}

		// 电子变焦 - 时间 单位ms
		public int ZoomTime { get; set;}


		// 延迟拍照时间ms
		public int DelaySnapTime {get; set;}


		// 拍照照片保存目录
		public string SavePic_Path  {get; set;}

		// 内置压缩级别，0 1 2 3越大压缩率越高 画质越差 除2外 可醉弃 
		public int YaSuoLevel { get; set;}


		// 业务流程参数
		// 出车件录入后, 经过PushExpressTimes秒未推送 则将此运单是否已推送置1,自动在30秒后执行推送
		public int PushExpressTimes {get; set;}

		// 扫描每次间隔时间
		public int ScanDelayTimes {get; set;}

		// 屏蔽多次推送时间
		public int TuiHuoRecordTimes {get; set;}

		// 面单验证规则 00-00
		public int Enable_MMYZ_Filter { get; set;}
		/// <summary>
		/// These limits are set from Enable_MMYZ_Filter during LoadSysParam_Local and are never
		/// read or written under their own keys.
		/// </summary>
		public int Barcode_Len_Min { get; set;}
		public int Barcode_Len_Max { get; set;}

		// 系统左上角AppName
		public string Title { get; set;}

		// 水印颜色
		public int ShuiYinCorlor { get; set;}




		/// <summary>
		/// Reads each setting by key, and int.Parse throws on a missing or non-numeric value. That
		/// ends the load with false: properties assigned before the failing key keep their new
		/// values and later ones keep their old values.
		/// </summary>
		public bool LoadSysParam_Local()
		{
			try
			{
				// The license is read from its own file, separate from the system configuration
				// file used by the lines below.
				License = INIHelper.ContentValue("lic", FileHelper.Instance().LICENSE_NAME);

				Title = INIHelper.ContentValue("Title", FileHelper.Instance().SYS_CONFIG_FILE_NAME);

				//摄像头配置
				DelaySnapTime = int.Parse(INIHelper.ContentValue("DelaySnapTime", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				SavePic_Path = INIHelper.ContentValue("SavePic_Path", FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				YaSuoLevel = int.Parse(INIHelper.ContentValue("YaSuoLevel", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Image_X = int.Parse(INIHelper.ContentValue("Image_X", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Image_Y = int.Parse(INIHelper.ContentValue("Image_Y", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Image_FrameRate = int.Parse(INIHelper.ContentValue("Image_FrameRate", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Image_X_Vedio = int.Parse(INIHelper.ContentValue("Image_X_Vedio", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Image_Y_Vedio = int.Parse(INIHelper.ContentValue("Image_Y_Vedio", FileHelper.Instance().SYS_CONFIG_FILE_NAME));

				// 业务流程参数
				PushExpressTimes = int.Parse(INIHelper.ContentValue("PushExpressTimes", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				ScanDelayTimes = int.Parse(INIHelper.ContentValue("ScanDelayTimes", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				TuiHuoRecordTimes = int.Parse(INIHelper.ContentValue("TuiHuoRecordTimes", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				Enable_MMYZ_Filter = int.Parse(INIHelper.ContentValue("Enable_MMYZ_Filter", FileHelper.Instance().SYS_CONFIG_FILE_NAME));


				ZoomMax = int.Parse(INIHelper.ContentValue("ZoomMax", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
				ZoomTime = int.Parse(INIHelper.ContentValue("ZoomTime", FileHelper.Instance().SYS_CONFIG_FILE_NAME));

				ShuiYinCorlor = int.Parse(INIHelper.ContentValue("ShuiYinCorlor", FileHelper.Instance().SYS_CONFIG_FILE_NAME));

				// A positive value packs both limits as max*100+min, so 1810 gives Barcode_Len_Max
				// 18 and Barcode_Len_Min 10. Zero or a negative value sets both limits to 0.
				if (Enable_MMYZ_Filter > 0)
				{
					Barcode_Len_Max = Enable_MMYZ_Filter / 100;
					Barcode_Len_Min = Enable_MMYZ_Filter % 100;
				}
				else
				{
					Barcode_Len_Max = 0;
					Barcode_Len_Min = 0;
				}
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes only some of the loaded settings: Title, DelaySnapTime, the video resolution,
		/// ScanDelayTimes and the license are not saved here. If SavePic_Path is null, its ToString
		/// call throws before any key is written and the method returns false.
		/// </summary>
		public bool SaveSysParam_Local()
		{
			try
			{
				INIHelper.WriteValue("SavePic_Path", SavePic_Path.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("YaSuoLevel", YaSuoLevel.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);

				INIHelper.WriteValue("Image_X", Image_X.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("Image_Y", Image_Y.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("Image_FrameRate", Image_FrameRate.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);

				INIHelper.WriteValue("Enable_MMYZ_Filter", Enable_MMYZ_Filter.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("PushExpressTimes", PushExpressTimes.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("TuiHuoRecordTimes", TuiHuoRecordTimes.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);

				INIHelper.WriteValue("ZoomMax", ZoomMax.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
				INIHelper.WriteValue("ZoomTime", ZoomTime.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);

				INIHelper.WriteValue("ShuiYinCorlor", ShuiYinCorlor.ToString(), FileHelper.Instance().SYS_CONFIG_FILE_NAME);
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		public bool LoadCamParam_Local()
		{
			try
			{
				// The camera identifiers are kept as strings without parsing, so only the reads
				// themselves can fail here.
				ScannerCam_PID = INIHelper.ContentValue("ScannerCam_PID", FileHelper.Instance().CAM_CONF_FILE);
				VedioCam_PID = INIHelper.ContentValue("VedioCam_PID", FileHelper.Instance().CAM_CONF_FILE);
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		public bool SaveCamParam_Local()
		{
			try
			{
				// The values come from the object returned by Instance(), not read through this
				// reference.
				INIHelper.WriteValue("ScannerCam_PID", Instance().ScannerCam_PID, FileHelper.Instance().CAM_CONF_FILE);
				INIHelper.WriteValue("VedioCam_PID", Instance().VedioCam_PID, FileHelper.Instance().CAM_CONF_FILE);
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		public bool SaveLicense()
		{
			try
			{
				// If License is null, ToString throws, nothing is written and the method returns
				// false.
				INIHelper.WriteValue("lic", License.ToString(),FileHelper.Instance().LICENSE_NAME);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
	}
}
