namespace OmegaSecurity.ViewControllers
{
    partial class UnlockAccountVC
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionUnlock = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionUnlock
            // 
            this.actionUnlock.Caption = "Unlock Account";
            this.actionUnlock.ConfirmationMessage = null;
            this.actionUnlock.Id = "actionUnlock";
            this.actionUnlock.ImageName = "BO_Security_Permission";
            this.actionUnlock.Shortcut = null;
            this.actionUnlock.Tag = null;
            this.actionUnlock.TargetObjectsCriteria = null;
            this.actionUnlock.TargetViewId = null;
            this.actionUnlock.ToolTip = null;
            this.actionUnlock.TypeOfView = null;
            this.actionUnlock.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionUnlock_Execute);
        }

        private DevExpress.ExpressApp.Actions.SimpleAction actionUnlock;
    }
}
