/*
 * Drives the settings dialog and the playback-record dialog on the UI thread through the Ui
 * helpers, and checks what each writes to the INI files or the record store. The settings test
 * saves once, reopens the dialog to read the stored value back, and then submits a non-number. It
 * expects a message form to appear, the file to keep the earlier value and the dialog to stay
 * open. All of this runs inside SettingsFiles.Keep.
 */
using System.Linq;
using System.Windows.Forms;
using BarcodeReader;
using Common;
using SqliteHelper;
using WindowsFormsApplication1;
using Xunit;

namespace Tests
{
    public class DialogTests
    {
        /// <summary>
        /// The dialog is built and shown on the UI thread, so every later read or change of its
        /// controls also goes through Ui.Run.
        /// </summary>
        private static FrmSetting OpenSettings() => Ui.Run(() =>
        {
            FrmSetting dialog = new FrmSetting();
            dialog.Show();
            return dialog;
        });

        private static TextBox Field(Form dialog, string name) => Ui.Get<TextBox>(dialog, name);

        [Fact]
        public void SettingsSavedInTheDialogAreStoredAndShownAgainAndBadNumbersRefused()
        {
            SettingsFiles.Keep(() =>
            {
                FrmSetting dialog = OpenSettings();
                Ui.Run(() =>
                {
                    Field(dialog, "textBox_ZoomMax").Text = "55";
                    Field(dialog, "textBox_VedioCam_PID").Text = "Video 9";
                    Ui.Get<Button>(dialog, "Btn_save").PerformClick();
                });
                // A good save closes and disposes the dialog. The two values land in different
                // files: the zoom goes to the system config and the camera id to the camera
                // config.
                Assert.True(Ui.Run(() => dialog.IsDisposed));
                Assert.Equal("55", INIHelper.ContentValue("ZoomMax", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
                Assert.Equal("Video 9", INIHelper.ContentValue("VedioCam_PID", FileHelper.Instance().CAM_CONF_FILE));

                dialog = OpenSettings();
                Assert.Equal("55", Ui.Run(() => Field(dialog, "textBox_ZoomMax").Text));
                Ui.Run(() => Field(dialog, "textBox_ZoomMax").Text = "56");
                Ui.Run(() => Field(dialog, "textBox_ZoomTime").Text = "two");
                // The click is posted rather than run, so the test can go on while the message
                // form is open. WaitFor then polls for up to 10 for a form with that title.
                Ui.Post(() => Ui.Get<Button>(dialog, "Btn_save").PerformClick());
                Assert.True(Ui.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "提示"), 10), "the bad number was not reported");
                Ui.Run(() => Application.OpenForms.Cast<Form>().First(f => f.Text == "提示").Close());
                // The refused save leaves 55 in the file and the dialog open, so the valid 56
                // typed beside the bad number was not written either.
                Assert.Equal("55", INIHelper.ContentValue("ZoomMax", FileHelper.Instance().SYS_CONFIG_FILE_NAME));
                Assert.False(Ui.Run(() => dialog.IsDisposed));
                Ui.Run(() => dialog.Close());
            });
        }

        [Fact]
        public void PlaybackListFindsAnOrderByItsNumber()
        {
            // The record is stored before the dialog opens, so the first list already holds it.
            // The query then narrows the list to exactly this order, with the weight in the third
            // column and the video path in the row's Tag.
            string order = MainWindow.NewOrder("QD");
            DataManagement.RecordData(order, "1.25", "无", "/tmp/" + order + ".mp4");
            frmQueryDetails dialog = Ui.Run(() =>
            {
                frmQueryDetails form = new frmQueryDetails();
                form.Show();
                return form;
            });
            ListView records = Ui.Get<ListView>(dialog, "listView_records");
            Assert.True(Ui.Run(() => records.Items.Cast<ListViewItem>().Any(i => i.Text == order)));

            Ui.Run(() =>
            {
                Field(dialog, "textBox_barcode").Text = order;
                Ui.Get<Button>(dialog, "Btn_query").PerformClick();
            });
            Assert.Equal(new[] { order + " 1.25 /tmp/" + order + ".mp4" },
                Ui.Run(() => records.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text + " " + i.Tag).ToArray()));
            Ui.Run(() => dialog.Close());
        }
    }
}
