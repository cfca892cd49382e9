using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using LandaVel;
using Xunit;

namespace Tests
{
    public class ScannerTests
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;

        private static void Type(KeyboardHook hook, string text, int pause)
        {
            foreach (char c in text)
            {
                Message down = Message.Create(IntPtr.Zero, WM_KEYDOWN, (IntPtr)char.ToUpper(c), IntPtr.Zero);
                Message character = Message.Create(IntPtr.Zero, WM_CHAR, (IntPtr)c, IntPtr.Zero);
                hook.PreFilterMessage(ref down);
                hook.PreFilterMessage(ref character);
                Thread.Sleep(pause);
            }
            Message enter = Message.Create(IntPtr.Zero, WM_KEYDOWN, (IntPtr)Keys.Return, IntPtr.Zero);
            hook.PreFilterMessage(ref enter);
        }

        [Fact]
        public void FastBurstEndingWithEnterIsOneScanAndHandTypingIsNone()
        {
            USBScanner scanner = new USBScanner();
            List<string> codes = new List<string>();
            scanner.ScanerEvent += c => codes.Add(c.Result);
            KeyboardHook hook = Ui.Get<KeyboardHook>(scanner, "hook");

            Type(hook, "SF1234567890", 5);
            Type(hook, "abc", 300);

            Assert.Equal(new[] { "SF1234567890" }, codes);
        }
    }
}
