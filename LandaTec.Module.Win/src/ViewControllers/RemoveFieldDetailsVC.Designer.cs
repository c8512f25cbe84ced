namespace LandaTec.Module.Win.ViewControllers {
    partial class RemoveFieldDetailsVC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionRemoveSelectedQuestions = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionRemoveSelectedQuestions
            // 
            this.actionRemoveSelectedQuestions.Caption = "Remove Selected Questions";
            this.actionRemoveSelectedQuestions.ConfirmationMessage = null;
            this.actionRemoveSelectedQuestions.Id = "actionRemoveSelectedQuestions";
            this.actionRemoveSelectedQuestions.ImageName = null;
            this.actionRemoveSelectedQuestions.Shortcut = null;
            this.actionRemoveSelectedQuestions.Tag = null;
            this.actionRemoveSelectedQuestions.TargetObjectsCriteria = null;
            this.actionRemoveSelectedQuestions.TargetViewId = null;
            this.actionRemoveSelectedQuestions.ToolTip = null;
            this.actionRemoveSelectedQuestions.TypeOfView = null;
            this.actionRemoveSelectedQuestions.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionRemoveSelectedQuestions_Execute);
            // 
            // RemoveFieldDetailsVC
            // 
            this.TargetViewId = "FieldSet_FieldDetails_ListView";
        }
        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction actionRemoveSelectedQuestions;
    }
}
