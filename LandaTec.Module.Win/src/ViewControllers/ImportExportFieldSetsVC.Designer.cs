namespace LandaTec.Module.Win.ViewControllers {
    partial class ImportExportFieldSetsVC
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
            this.actionImportExportFieldSets = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // actionImportExportFieldSets
            // 
            this.actionImportExportFieldSets.Caption = "Import / Export Field Sets";
            this.actionImportExportFieldSets.Category = "Tools";
            this.actionImportExportFieldSets.ConfirmationMessage = null;
            this.actionImportExportFieldSets.Id = "actionImportExportFieldSets";
            this.actionImportExportFieldSets.ImageName = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem1.Caption = "Import Field Sets";
            choiceActionItem1.Data = "IMPORT";
            choiceActionItem1.ImageName = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem2.Caption = "Export Field Sets";
            choiceActionItem2.Data = "EXPORT";
            choiceActionItem2.ImageName = null;
            this.actionImportExportFieldSets.Items.Add(choiceActionItem1);
            this.actionImportExportFieldSets.Items.Add(choiceActionItem2);
            this.actionImportExportFieldSets.Shortcut = null;
            this.actionImportExportFieldSets.Tag = null;
            this.actionImportExportFieldSets.TargetObjectsCriteria = null;
            this.actionImportExportFieldSets.TargetViewId = null;
            this.actionImportExportFieldSets.ToolTip = null;
            this.actionImportExportFieldSets.TypeOfView = null;
            this.actionImportExportFieldSets.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionImportExportFieldSets_Execute);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SingleChoiceAction actionImportExportFieldSets;
    }
}
