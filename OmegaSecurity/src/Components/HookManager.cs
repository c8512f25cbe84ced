/*
 * Lets handlers subscribe to mouse-button releases and typed characters across the application.
 * One shared message filter is installed while at least one handler is attached and removed when
 * the last one leaves. The filter raises both events with a null sender.
 */
using System;
using System.Windows.Forms;

namespace OmegaSecurity.Components
{
    /// <summary>
    /// Reports the mouse-up and key-press input of the application's windows, read from the
    /// message loop while anyone listens.
    /// </summary>
    public static class HookManager
    {
        /// <summary>
        /// These are the standard Win32 message numbers for a typed character and for left, right
        /// and middle button releases.
        /// </summary>
        const int WM_CHAR = 0x0102;
        const int WM_LBUTTONUP = 0x0202;
        const int WM_RBUTTONUP = 0x0205;
        const int WM_MBUTTONUP = 0x0208;

        static readonly InputFilter filter = new InputFilter();
        static MouseEventHandler mouseUp;
        static KeyPressEventHandler keyPress;

        public static event MouseEventHandler MouseUp
        {
            add { mouseUp += value; Listen(); }
            remove { mouseUp -= value; Listen(); }
        }

        public static event KeyPressEventHandler KeyPress
        {
            add { keyPress += value; Listen(); }
            remove { keyPress -= value; Listen(); }
        }

        static void Listen()
        {
            // The filter is removed first so that it is never added twice when a second handler
            // subscribes.
            Application.RemoveMessageFilter(filter);
            if (mouseUp != null || keyPress != null)
                Application.AddMessageFilter(filter);
        }

        class InputFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_LBUTTONUP:
                    case WM_RBUTTONUP:
                    case WM_MBUTTONUP:
                        MouseButtons button = m.Msg == WM_LBUTTONUP ? MouseButtons.Left : m.Msg == WM_RBUTTONUP ? MouseButtons.Right : MouseButtons.Middle;
                        // The low word of LParam is x and the high word is y, each cast to short
                        // so that negative client coordinates keep their sign. For example,
                        // 0x00C80064 gives x 100 and y 200.
                        int position = (int)m.LParam.ToInt64();
                        mouseUp?.Invoke(null, new MouseEventArgs(button, 1, (short)(position & 0xFFFF), (short)(position >> 16), 0));
                        break;
                    case WM_CHAR:
                        keyPress?.Invoke(null, new KeyPressEventArgs((char)m.WParam.ToInt64()));
                        break;
                }
                // Returning false lets every message go on to its window, so listening never
                // swallows input.
                return false;
            }
        }
    }
}
