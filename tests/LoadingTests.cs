/*
 * Opens the splash form with the ready-flag file set to "0" and waits until its licence box
 * appears, showing the machine's device code. A 47-character key is then typed, and one second
 * later the form must still have no main window and still show its licence-check message. The
 * finally aborts the splash's private static worker thread, disposes the form and reloads the test
 * settings that the other tests rely on.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BarcodeReader;
using Common;
using LanmeRio.ScaleManager;
using Xunit;

namespace Tests
{
    public class LoadingTests
    {
        [Fact]
        public void SplashStopsAtTheLicenceStepWithTheDeviceCode()
        {
            File.WriteAllText(FileHelper.Instance().ENV_READY_FILE, "0");
            Loading loading = Ui.Run(() =>
            {
                Loading form = new Loading();
                form.Show();
                return form;
            });
            try
            {
                Assert.True(Ui.WaitFor(() => Ui.Get<TextBox>(loading, "textBox_license").Visible, 30));
                Assert.Equal(UniqueHelper.GetUniqueID(), Ui.Run(() => Ui.Get<TextBox>(loading, "textBox_preKey").Text));

                Ui.Run(() => Ui.Get<TextBox>(loading, "textBox_license").Text = new string('7', 47));
                Thread.Sleep(1000);
                Assert.Null(Ui.Get<Form>(loading, "main_interface"));
                Assert.Equal("正在检查正版软件许可...", Ui.Run(() => Ui.Get<Label>(loading, "TipMessageLabel").Text));
            }
            finally
            {
                Thread worker = (Thread)typeof(Loading).GetField("loading_thread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                worker.Abort();
                worker.Join();
                Ui.Run(() => loading.Dispose());
                MainWindow.LoadSettings();
            }
        }
    }
}
