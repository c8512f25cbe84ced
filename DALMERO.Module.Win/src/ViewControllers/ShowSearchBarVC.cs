using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using System.ComponentModel;


namespace DALMERO.Module.Win.ViewControllers
{
    /// <summary>
    /// Limited to root list views, so nested list views inside detail views are not affected.
    /// </summary>
    public class ShowSearchBarVC : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components;

        public ShowSearchBarVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
            // Nested list views are excluded; only top-level lists are targeted.
            TargetViewNesting = Nesting.Root;
        }
        #region Methods
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
