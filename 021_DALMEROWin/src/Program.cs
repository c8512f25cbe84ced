using System;
using System.Windows.Forms;
using MilaRix.Win.Utils;

namespace DALMERO.Win
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            VeldeLorWindowsFormsApplication application = new VeldeLorWindowsFormsApplication();
            MutexHelper.CheckMutex(args, application);
            if (application.IsExiting)
                return;
            application.Prepare();
            application.Start();
        }
    }
}
