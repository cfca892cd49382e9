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
        }
    }
}
