using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Security.Principal;
using DevExpress.ExpressApp.Utils;
using DorriTia.Utils;
using MilaRix.Win.Utils;
using DorriTia.Models;
using MilaRix.Utils;
using DorriTia.Properties;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;

namespace DorriTia.Utils
{
    /// <summary>
    /// Carries a status text; the controller shows it as the caption of the progress indicator.
    /// </summary>
    public delegate void BackupInfoEventHandler(object sender, string status);
}
