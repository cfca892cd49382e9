/*
 * Drives the main window's scanner listener with made-up keyboard messages, sent through its
 * private hook on the shared UI thread. It checks that, in the mode switched by Btn_Mode, a fast
 * burst of keys ending in Enter starts a recording and slow hand typing does not. The mode button
 * is clicked before the typing and again in finally, so the window goes back to its mode even when
 * an assertion fails.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BarcodeReader;
using LandaVel;
using Xunit;

namespace Tests
{
    public class ScannerTests
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;

        /// <summary>
        /// Types the text, then Enter, into the main window's own scanner listener on the UI thread.
        /// </summary>
        private static void Type(KeyboardHook hook, string text, int pause)
        {
            foreach (char c in text)
            {
                Ui.Run(() =>
                {
                    // The key-down carries the upper-cased character as its key code, because
                    // letter and digit key codes equal their upper-case character codes; WM_CHAR
                    // then carries the character itself.
                    Message down = Message.Create(IntPtr.Zero, WM_KEYDOWN, (IntPtr)char.ToUpper(c), IntPtr.Zero);
                    Message character = Message.Create(IntPtr.Zero, WM_CHAR, (IntPtr)c, IntPtr.Zero);
                    hook.PreFilterMessage(ref down);
                    hook.PreFilterMessage(ref character);
                });
                // The sleep runs off the UI thread, so the listener sees a real gap between keys:
                // 200 ms for hand typing against 5 ms for a scan.
                Thread.Sleep(pause);
            }
            Ui.Run(() =>
            {
                Message enter = Message.Create(IntPtr.Zero, WM_KEYDOWN, (IntPtr)Keys.Return, IntPtr.Zero);
                hook.PreFilterMessage(ref enter);
            });
        }

        [Fact]
        public void InReturnsModeAScannerBurstStartsARecordingAndHandTypingNone()
        {
            FrmMain form = MainWindow.Form;
            // Reflection reads the form's private "listener" field, then that listener's private
            // "hook" field.
            KeyboardHook hook = Ui.Get<KeyboardHook>(Ui.Get<USBScanner>(form, "listener"), "hook");
            string typed = MainWindow.NewOrder("HT");
            string scanned = MainWindow.NewOrder("SC");
            Ui.Run(() => Ui.Get<Button>(form, "Btn_Mode").PerformClick());
            try
            {
                Type(hook, typed, 200);
                Type(hook, scanned, 5);

                // This polls for up to 20 seconds until the scanned order's mp4 reports at least
                // one frame.
                Assert.True(Ui.WaitFor(() => MainWindow.VideoFrames(FrmMain.picFullPath + scanned + ".mp4") > 0, 20), "the scan gave no closed recording");
                // The typed order is checked only after the scan's wait, so it has had at least as
                // long to appear.
                Assert.False(File.Exists(FrmMain.picFullPath + typed + ".mp4"));
            }
            finally
            {
                Ui.Run(() => Ui.Get<Button>(form, "Btn_Mode").PerformClick());
            }
        }
    }
}
