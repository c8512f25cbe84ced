namespace LorveRel.Module.Win.Controllers {
    partial class QueryDefinitionImportExportController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction actionImportExportQueryDefinitions;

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
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.actionImportExportQueryDefinitions = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // actionImportExportQueryDefinitions
            // 
            this.actionImportExportQueryDefinitions.Caption = "Import / Export Query Definitions";
            this.actionImportExportQueryDefinitions.Category = "Export";
            this.actionImportExportQueryDefinitions.ConfirmationMessage = null;
            this.actionImportExportQueryDefinitions.Id = "actionImportExportQueryDefinitions";
            choiceActionItem1.Caption = "Import";
            choiceActionItem1.Data = "IMPORT";
            choiceActionItem1.ImageName = null;
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Export";
            choiceActionItem2.Data = "EXPORT";
            choiceActionItem2.ImageName = null;
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            this.actionImportExportQueryDefinitions.Items.Add(choiceActionItem1);
            this.actionImportExportQueryDefinitions.Items.Add(choiceActionItem2);
            this.actionImportExportQueryDefinitions.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.actionImportExportQueryDefinitions.ShowItemsOnClick = true;
            this.actionImportExportQueryDefinitions.ToolTip = null;
            this.actionImportExportQueryDefinitions.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionImportExportQueryDefinitions_Execute);
            // 
            // QueryDefinitionImportExportController
            // 
            this.Actions.Add(this.actionImportExportQueryDefinitions);
        }
        #endregion
    }
}
