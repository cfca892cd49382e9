using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common
{
	/// <summary>
	/// key=value settings files with one fixed section, read and written in managed code.
	/// </summary>
	public class INIHelper
	{
		private const string SECTION = "[Config]";

		/// <summary>
		/// The value stored under key, or "" when the file or the key is absent.
		/// </summary>
		public static string ContentValue(string key, string file)
		{
			if(!File.Exists(file))
			{
				return "";
			}
			foreach(string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				int pos = line.IndexOf('=');
				if(pos > 0 && line.Substring(0, pos).Trim() == key)
				{
					return line.Substring(pos + 1).Trim();
				}
			}
			return "";
		}

		/// <summary>
		/// Replaces the key's line, or adds it, creating the file when needed.
		/// </summary>
		public static void WriteValue(string key, string value, string file)
		{
			List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file, Encoding.UTF8)) : new List<string> { SECTION };
			int index = lines.FindIndex(line => line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim() == key);
			if(index < 0)
			{
				lines.Add(key + "=" + value);
			}
			else
			{
				lines[index] = key + "=" + value;
			}
			File.WriteAllLines(file, lines, new UTF8Encoding(false));
		}
	}
}
