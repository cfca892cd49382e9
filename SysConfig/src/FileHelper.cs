using System;
using System.IO;

namespace Common
{
	/// <summary>
	/// The files the program reads and writes, all beside the program.
	/// </summary>
	public class FileHelper
	{
		private static FileHelper singleton = null;
		public static FileHelper Instance()
		{
			if(singleton == null)
			{
				singleton = new FileHelper();
			}
			return singleton;
		}

		private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

		// 系统配置文件
		public string SYS_CONFIG_FILE_NAME { get; } = Path.Combine(BaseDir, "SysConfig.ini");

		// 相机型号配置文件
		public string CAM_CONF_FILE { get; } = Path.Combine(BaseDir, "CamConfig.ini");

		// 授权码文件
		public string LICENSE_NAME { get; } = Path.Combine(BaseDir, "License.ini");

		// 运行环境已安装的标记文件
		public string ENV_READY_FILE { get; } = Path.Combine(BaseDir, "Env.ready");

		// 条码规则文件的基本名称，Filter 在其后加上 "0.rule"
		public string FILTER_FILE_NAME { get; set; } = Path.Combine(BaseDir, "Filter");
	}
}
