namespace LorveRel.Module.Win.Controllers {
    partial class QueryDefinitionWinDetailViewController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction actionRunQueryDesigner;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionRunQueryDesigner = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionRunQueryDesigner
            // 
            this.actionRunQueryDesigner.Caption = "Run Designer";
            this.actionRunQueryDesigner.Category = "RecordEdit";
            this.actionRunQueryDesigner.ConfirmationMessage = null;
            this.actionRunQueryDesigner.Id = "actionRunQueryDesigner";
            this.actionRunQueryDesigner.ImageName = "Action_Show_PivotGrid_Designer";
            this.actionRunQueryDesigner.ToolTip = null;
            this.actionRunQueryDesigner.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionRunQueryDesigner_Execute);
        }
        #endregion
    }
}
