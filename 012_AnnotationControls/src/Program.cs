using System;
using System.Windows.Forms;
using AnnotationControls.Utils;

namespace AnnotationControls
{
    /// <summary>
    /// Application.Run is called with no form, so the message loop runs until something calls
    /// Application.Exit.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            global::System.Windows.Forms.Application.EnableVisualStyles();
            global::System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            global::System.Windows.Forms.Application.Run();
        }
    }
}
