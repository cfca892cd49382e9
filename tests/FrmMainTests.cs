/*
 * Exercises the main form end to end: an order label shown to the barcode camera, the length
 * filter, typed orders in returns mode and a remark entered on a history row. Controls and private
 * fields are read through Ui.Get and private handlers are called through Ui.Call, all on the UI
 * thread of the one shared form. File effects are checked in the picture folder and the record
 * file that FrmMain exposes. Each test makes its own order number with a prefix and the time to
 * the millisecond, so tests do not find each other's records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BarcodeReader;
using SqliteHelper;
using Xunit;

namespace Tests
{
    public class FrmMainTests
    {
        private static FrmMain Form => MainWindow.Form;

        private static T Control<T>(string name) => Ui.Get<T>(Form, name);

        [Fact]
        public void PackingOrderSeenByTheBarcodeCameraIsRecordedPhotographedLoggedAndStored()
        {
            string order = MainWindow.NewOrder("PK");
            // The count is read before the code is shown, so the later check can expect exactly
            // one more.
            int count = Ui.Run(() => int.Parse(Control<Label>("label_allcounts").Text));
            MainWindow.ShowCode(order);

            Assert.True(Ui.WaitFor(() => Control<Label>("label_barcode").Text == order, 60), "the order was not decoded");
            // Decoding may take up to 60, and the snapshot and the counter follow it. While the
            // code stays in view the video is still open, so VideoFrames reads 0.
            Assert.True(Ui.WaitFor(() => File.Exists(FrmMain.picFullPath + order + ".jpg"), 30), "no snapshot");
            Assert.True(Ui.WaitFor(() => Control<Label>("label_allcounts").Text == (count + 1).ToString(), 10));
            Assert.Equal(order, Ui.Run(() => Control<ListView>("listView_history").Items[0].Text));
            Assert.Contains(File.ReadAllLines(FrmMain.recordFile), line => line.StartsWith(order + "\t"));
            Assert.True(DataManagement.GetRecordStatus(order));
            Assert.Equal(0, MainWindow.VideoFrames(FrmMain.picFullPath + order + ".mp4"));

            // Deleting the label image makes the camera's later frames blank. The form's
            // lostBarcode counter must then reach 15, and the video must become a closed, readable
            // file.
            MainWindow.TakeCodeAway();
            Assert.True(Ui.WaitFor(() => Control<int>("lostBarcode") >= 15, 30), "frames without a code still gave one");
            Assert.True(Ui.WaitFor(() => MainWindow.VideoFrames(FrmMain.picFullPath + order + ".mp4") > 0, 30), "the video was not closed");
        }

        [Fact]
        public void OnlyCodesOfTheRuleLengthAreKeptOnceAndSorted()
        {
            // The shipped rule 2008 allows 8 to 20 characters.
            List<string> kept = (List<string>)Ui.Call(Form, "NewQualifyLists", new List<string> { "SF0000000B", "1234567", "12345678", "SF0000000B", "123456789012345678901", "12345678901234567890", "SF0000000A" });
            // Duplicates are kept once, and the 7- and 21-character codes fall outside 8 to 20.
            // The rest come back sorted, with the digit codes before the SF codes.
            Assert.Equal(new[] { "12345678", "12345678901234567890", "SF0000000A", "SF0000000B" }, kept);
        }

        [Fact]
        public void TypedOrderInReturnsModeIsRecordedForTheSetTime()
        {
            string order = MainWindow.NewOrder("TH");
            string tooShort = "TH12";
            // This click switches to returns mode, whose label is checked next. The finally clicks
            // it again so the other tests, which share the form, get the first mode back.
            Ui.Run(() => Control<Button>("Btn_Mode").PerformClick());
            try
            {
                Assert.Equal("退货模式", Ui.Run(() => Control<Button>("Btn_Mode").Text));
                // The 4-character code goes in first and must never start a recording, as the last
                // assertion checks. The real order's video must then close within 20 with no
                // further input; LoadSettings sets TuiHuoRecordTimes to 3.
                Ui.Run(() => { Control<TextBox>("textBox1").Text = tooShort; Control<Button>("Btn_scan").PerformClick(); });
                Ui.Run(() => { Control<TextBox>("textBox1").Text = order; Control<Button>("Btn_scan").PerformClick(); });

                Assert.True(Ui.WaitFor(() => File.Exists(FrmMain.picFullPath + order + ".mp4"), 10), "no recording started");
                Assert.Equal(0, MainWindow.VideoFrames(FrmMain.picFullPath + order + ".mp4"));
                Assert.True(Ui.WaitFor(() => MainWindow.VideoFrames(FrmMain.picFullPath + order + ".mp4") > 0, 20), "the recording did not end");
                Assert.False(File.Exists(FrmMain.picFullPath + tooShort + ".mp4"));
            }
            finally
            {
                Ui.Run(() => Control<Button>("Btn_Mode").PerformClick());
            }
        }

        [Fact]
        public void RemarkEnteredOnAHistoryRowIsStored()
        {
            string order = MainWindow.NewOrder("RM");
            // The record is stored first so the remark has a row to update. The history row is
            // inserted by hand, with the remark text in its second column.
            DataManagement.RecordData(order, "0.00", "无", "");
            ListViewItem item = Ui.Run(() =>
            {
                ListView history = Control<ListView>("listView_history");
                ListViewItem row = new ListViewItem(order);
                row.SubItems.Add("无");
                history.Items.Insert(0, row);
                return row;
            });
            // The double-click handler is called with a point in the middle of the remark cell.
            // The call is posted so the test can go on while the remark dialog it opens is
            // showing.
            Ui.Post(() =>
            {
                System.Drawing.Rectangle remark = item.SubItems[1].Bounds;
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 2, remark.X + remark.Width / 2, remark.Y + remark.Height / 2, 0);
                Ui.Call(Form, "listView_history_MouseDoubleClick_1", Control<ListView>("listView_history"), click);
            });
            Assert.True(Ui.WaitFor(() => Application.OpenForms.OfType<WindowsFormsApplication1.frmAddRemark>().Any(), 10));
            Ui.Run(() =>
            {
                WindowsFormsApplication1.frmAddRemark dialog = Application.OpenForms.OfType<WindowsFormsApplication1.frmAddRemark>().First();
                Ui.Get<TextBox>(dialog, "textBox_remark").Text = "少件";
                Ui.Get<Button>(dialog, "Btn_ok").PerformClick();
            });
            // OK must put the new text both in the list cell and in the Remark column of the
            // stored record.
            Assert.True(Ui.WaitFor(() => item.SubItems[1].Text == "少件", 10));
            Assert.Equal("少件", DataManagement.QueryRecords(order).Rows[0]["Remark"]);
        }
    }
}
