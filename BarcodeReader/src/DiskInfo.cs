using System;
using System.IO;
using System.Linq;

namespace Common_Lib
{
    public class DiskInfo
    {
        /// <summary>
        /// The used share, in percent, of the first drive whose name begins with drive; 0 when there
        /// is none.
        /// </summary>
        public static int DiskUsedRate(string drive)
        {
            DriveInfo info = DriveInfo.GetDrives().FirstOrDefault(d => d.Name.StartsWith(drive, StringComparison.OrdinalIgnoreCase));
            if (info == null || info.TotalSize == 0)
            {
                return 0;
            }
            return (int)((info.TotalSize - info.TotalFreeSpace) * 100 / info.TotalSize);
        }
    }
}
