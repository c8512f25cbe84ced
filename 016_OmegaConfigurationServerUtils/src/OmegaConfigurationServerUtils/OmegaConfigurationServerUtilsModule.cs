using System.ComponentModel;
using DevExpress.ExpressApp;

namespace OmegaConfigurationServerUtils
{
    public sealed class OmegaConfigurationServerUtilsModule : ModuleBase
    {
        private IContainer components;

        public OmegaConfigurationServerUtilsModule()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
