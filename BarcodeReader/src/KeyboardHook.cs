using System.Windows.Forms;

namespace LandaVel
{
    /// <summary>
    /// Catches the keystrokes that reach the program: once started, a message filter on the calling
    /// (UI) thread sees every key-down and character message before the focused control does.
    /// </summary>
    public class KeyboardHook : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;

        public event KeyEventHandler KeyDownEvent;
        public event KeyPressEventHandler KeyPressEvent;

        public void Start()
        {
            Application.AddMessageFilter(this);
        }

        public void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN)
            {
                KeyDownEvent?.Invoke(this, new KeyEventArgs((Keys)(int)m.WParam));
            }
            else if (m.Msg == WM_CHAR)
            {
                KeyPressEvent?.Invoke(this, new KeyPressEventArgs((char)(int)m.WParam));
            }
            return false;
        }
    }
}
