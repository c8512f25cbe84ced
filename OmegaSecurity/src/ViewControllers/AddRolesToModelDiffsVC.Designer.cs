namespace OmegaSecurity.ViewControllers
{
    partial class AddRolesToModelDiffsVC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionImportUsersFromRole = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionImportUsersFromRole
            // 
            this.actionImportUsersFromRole.Caption = "Add Users From Roles";
            this.actionImportUsersFromRole.Category = "RecordEdit";
            this.actionImportUsersFromRole.Id = "actionImportUsersFromRole";
            this.actionImportUsersFromRole.Tag = null;
            this.actionImportUsersFromRole.TypeOfView = null;
            this.actionImportUsersFromRole.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportUsersFromRole_Execute);
            // 
            // AddRolesToModelDiffsVC
            // 
            this.TargetViewId = "AppliedModelDiffs_Users_ListView";
        }

        private DevExpress.ExpressApp.Actions.SimpleAction actionImportUsersFromRole;
    }
}
