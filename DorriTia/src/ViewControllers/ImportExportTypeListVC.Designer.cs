namespace DorriTia.ViewControllers
{
    partial class ImportExportTypeListVC
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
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
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionDeselectAll = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionSelectAll = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionDeselectAll
            // 
            this.actionDeselectAll.Caption = "Deselect All";
            this.actionDeselectAll.Category = "ObjectsCreation";
            this.actionDeselectAll.Id = "actionDeselectAll";
            this.actionDeselectAll.Tag = null;
            this.actionDeselectAll.TypeOfView = null;
            this.actionDeselectAll.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionDeselectAll_Execute);
            // 
            // actionSelectAll
            // 
            this.actionSelectAll.Caption = "Select All";
            this.actionSelectAll.Category = "ObjectsCreation";
            this.actionSelectAll.Id = "actionSelectAll";
            this.actionSelectAll.Tag = null;
            this.actionSelectAll.TypeOfView = null;
            this.actionSelectAll.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionSelectAll_Execute);
            // 
            // ImportExportTypeListVC
            // 
            this.TargetViewId = "ImportExportWizardItem_ImportExportType_ListView";
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction actionDeselectAll;
        private DevExpress.ExpressApp.Actions.SimpleAction actionSelectAll;
    }
}
