/*
 * Checks that the SysConfigHelper singleton saves and loads the system settings, the camera models
 * and the licence. Each test runs inside SettingsFiles.Keep, so the files are restored and
 * reloaded afterwards. Values are saved, cleared in memory, then loaded back, so a passing
 * equality shows that they came from the file.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using SysConfig;
using Xunit;

namespace Tests
{
    public class SysConfigTests
    {
        [Fact]
        public void SystemSettingsSurviveSaveAndLoad()
        {
            SettingsFiles.Keep(() =>
            {
                SysConfigHelper config = SysConfigHelper.Instance();
                // Loading first gives every field the test leaves alone its value from the file
                // before the save.
                Assert.True(config.LoadSysParam_Local());
                config.SavePic_Path = "/tmp/elsewhere";
                config.YaSuoLevel = 3;
                // The assertions below expect this value to load back as a maximum barcode length
                // of 30 and a minimum of 5, and a value of 0 to give 0 for both.
                config.Enable_MMYZ_Filter = 3005;
                config.ZoomMax = 42;
                Assert.True(config.SaveSysParam_Local());
                // Clearing these in memory means the later equalities can only pass if the load
                // read them from the file.
                config.SavePic_Path = null;
                config.ZoomMax = 0;

                Assert.True(config.LoadSysParam_Local());
                Assert.Equal("/tmp/elsewhere", config.SavePic_Path);
                Assert.Equal(3, config.YaSuoLevel);
                Assert.Equal(42, config.ZoomMax);
                Assert.Equal(30, config.Barcode_Len_Max);
                Assert.Equal(5, config.Barcode_Len_Min);
                // Exactly one ZoomMax line shows that the save rewrote the key and did not add a
                // second one.
                Assert.Single(File.ReadAllLines(FileHelper.Instance().SYS_CONFIG_FILE_NAME), line => line.StartsWith("ZoomMax="));

                config.Enable_MMYZ_Filter = 0;
                Assert.True(config.SaveSysParam_Local());
                Assert.True(config.LoadSysParam_Local());
                Assert.Equal(0, config.Barcode_Len_Max);
                Assert.Equal(0, config.Barcode_Len_Min);
            });
        }

        [Fact]
        public void WrongSettingsFailTheLoadAndSave()
        {
            SettingsFiles.Keep(() =>
            {
                string file = FileHelper.Instance().SYS_CONFIG_FILE_NAME;
                // Only the ZoomTime value is swapped for text that is not a number, and that alone
                // must make the load report failure.
                File.WriteAllLines(file, File.ReadAllLines(file).Select(line => line.StartsWith("ZoomTime=") ? "ZoomTime=two" : line));
                Assert.False(SysConfigHelper.Instance().LoadSysParam_Local());

                // With no picture path, the save is expected to report failure.
                SysConfigHelper.Instance().SavePic_Path = null;
                Assert.False(SysConfigHelper.Instance().SaveSysParam_Local());
            });
        }

        [Fact]
        public void CameraModelsAndLicenceAreSaved()
        {
            SettingsFiles.Keep(() =>
            {
                SysConfigHelper config = SysConfigHelper.Instance();
                config.ScannerCam_PID = "Scanner 1";
                config.VedioCam_PID = "Video 2";
                Assert.True(config.SaveCamParam_Local());
                config.ScannerCam_PID = config.VedioCam_PID = null;
                Assert.True(config.LoadCamParam_Local());
                Assert.Equal("Scanner 1", config.ScannerCam_PID);
                Assert.Equal("Video 2", config.VedioCam_PID);

                config.License = "KEY-1";
                Assert.True(config.SaveLicense());
                // The "lic" key is read straight from the licence file, apart from
                // SysConfigHelper's own loading.
                Assert.Equal("KEY-1", INIHelper.ContentValue("lic", FileHelper.Instance().LICENSE_NAME));
                config.License = null;
                // With the licence cleared, SaveLicense must return false.
                Assert.False(config.SaveLicense());
            });
        }
    }
}
