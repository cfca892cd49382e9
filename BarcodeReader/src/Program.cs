using System;
using System.Windows.Forms;

namespace BarcodeReader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Loading());
            // The splash's worker thread may still be waiting at the licence step; closing the
            // splash ends the program all the same.
            Environment.Exit(0);
        }
    }
}
