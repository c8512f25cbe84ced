using System;
using System.Runtime.InteropServices;

namespace MilaRix.Win.Win32
{
    /// <summary>
    /// A top-level window of any process, found by its title. Where the Windows user library is
    /// not there, no window is found.
    /// </summary>
    public class Window
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowW(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        private readonly IntPtr handle;

        private Window(IntPtr handle)
        {
            this.handle = handle;
        }

        public static Window FindWindow(string title)
        {
            try
            {
                IntPtr handle = FindWindowW(null, title);
                return handle == IntPtr.Zero ? null : new Window(handle);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return null;
            }
        }

        public void SetForegroundWindow()
        {
            SetForegroundWindow(handle);
        }
    }
}
