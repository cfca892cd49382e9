using System;
using System.IO;
using System.Linq;
using Common;

namespace Tests
{
    public static class SettingsFiles
    {
        /// <summary>
        /// Runs the test on the settings files beside the program and puts them back afterwards.
        /// </summary>
        public static void Keep(Action test)
        {
            string[] files = { FileHelper.Instance().SYS_CONFIG_FILE_NAME, FileHelper.Instance().CAM_CONF_FILE, FileHelper.Instance().LICENSE_NAME };
            byte[][] saved = files.Select(File.ReadAllBytes).ToArray();
            try
            {
                test();
            }
            finally
            {
                for (int i = 0; i < files.Length; i++)
                {
                    File.WriteAllBytes(files[i], saved[i]);
                }
                MainWindow.LoadSettings();
            }
        }
    }
}
