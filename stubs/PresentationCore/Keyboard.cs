// Stand-in for WPF's keyboard state (Mono has no WPF): only what the program reads, from Windows Forms.
using System.Windows.Forms;

namespace System.Windows.Input
{
    public enum Key
    {
        LeftShift = 116,
        LeftCtrl = 118
    }

    public static class Keyboard
    {
        /// <summary>Windows Forms tells modifier keys apart but not their left and right keys.</summary>
        public static bool IsKeyDown(Key key)
        {
            switch (key)
            {
                case Key.LeftShift: return (Control.ModifierKeys & Keys.Shift) != 0;
                case Key.LeftCtrl: return (Control.ModifierKeys & Keys.Control) != 0;
                default: return false;
            }
        }
    }
}
