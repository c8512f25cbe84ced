/*
 * Defines the Windows Forms XAF module for this application, which adds the shared module, the XAF
 * Windows Forms system and reports modules and other required modules, and loads its model
 * differences from an embedded resource.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;

namespace LandaTec.Module.Win {
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed partial class LandaTecWindowsFormsModule : ModuleBase {
        public LandaTecWindowsFormsModule() {
            InitializeComponent();
            ModelDifferenceResourceName = "LandaTec.Module.Win.Model.DesignedDiffs";

        }
    }
}
