using System;
using System.Text;
using System.Windows.Forms;

namespace LandaVel
{
    /// <summary>
    /// A USB barcode scanner is a keyboard that types a whole code quickly and ends it with Enter.
    /// USBScanner gathers such a burst and raises ScanerEvent with the code; keys typed more slowly,
    /// by hand, make no code.
    /// </summary>
    public class USBScanner
    {
        // 扫码枪两次按键的最大间隔(ms)
        private const int MAX_KEY_INTERVAL = 100;

        public delegate void ScanerDelegate(ScanerCodes codes);
        public event ScanerDelegate ScanerEvent;

        private readonly KeyboardHook hook = new KeyboardHook();
        private readonly StringBuilder code = new StringBuilder();
        private DateTime lastKey = DateTime.MinValue;

        public USBScanner()
        {
            hook.KeyPressEvent += Hook_KeyPressEvent;
            hook.KeyDownEvent += Hook_KeyDownEvent;
        }

        public void Start()
        {
            hook.Start();
        }

        public void Stop()
        {
            hook.Stop();
        }

        private void Hook_KeyPressEvent(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                return;
            }
            // A pause ends the burst: the key starts a new code.
            if ((DateTime.Now - lastKey).TotalMilliseconds > MAX_KEY_INTERVAL)
            {
                code.Clear();
            }
            code.Append(e.KeyChar);
            lastKey = DateTime.Now;
        }

        private void Hook_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && code.Length > 0 && (DateTime.Now - lastKey).TotalMilliseconds <= MAX_KEY_INTERVAL)
            {
                ScanerEvent?.Invoke(new ScanerCodes { Result = code.ToString() });
                code.Clear();
            }
        }

        public class ScanerCodes
        {
            public string Result { get; set; }
        }
    }
}
