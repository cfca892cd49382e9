using System;
using System.Diagnostics;
using System.IO;

namespace Common
{
	public class ToolsHelper
	{
		/// <summary>
		/// Runs the named installer from the program's folder and waits for it to end. A file that
		/// is not there is passed over.
		/// </summary>
		public static void Exec(string file)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
			if(!File.Exists(path))
			{
				return;
			}
			using(Process process = Process.Start(path))
			{
				process.WaitForExit();
			}
		}
	}
}
