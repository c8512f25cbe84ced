namespace OmegaScheduler.Win.ViewControllers
{
   partial class GeneralSchedulerSettingsVC
   {
      private System.ComponentModel.IContainer components;

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          this.components = new System.ComponentModel.Container();
          DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
          DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
          DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
          this.actionGroupType = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
          // 
          // actionGroupType
          // 
          this.actionGroupType.Caption = "Group By";
          this.actionGroupType.ConfirmationMessage = null;
          this.actionGroupType.Id = "actionGroupType";
          this.actionGroupType.ImageName = "GroupType";
          choiceActionItem1.Caption = "None";
          choiceActionItem1.Data = "NONE";
          choiceActionItem1.ImageName = null;
          choiceActionItem1.Shortcut = null;
          choiceActionItem1.ToolTip = null;
          choiceActionItem2.Caption = "Resource";
          choiceActionItem2.Data = "RESOURCE";
          choiceActionItem2.ImageName = null;
          choiceActionItem2.Shortcut = null;
          choiceActionItem2.ToolTip = null;
          choiceActionItem3.Caption = "Date";
          choiceActionItem3.Data = "DATE";
          choiceActionItem3.ImageName = null;
          choiceActionItem3.Shortcut = null;
          choiceActionItem3.ToolTip = null;
          this.actionGroupType.Items.Add(choiceActionItem1);
          this.actionGroupType.Items.Add(choiceActionItem2);
          this.actionGroupType.Items.Add(choiceActionItem3);
          this.actionGroupType.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
          this.actionGroupType.ShowItemsOnClick = true;
          this.actionGroupType.ToolTip = null;
          this.actionGroupType.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionGroupType_Execute);
          
      }
       #endregion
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
       private DevExpress.ExpressApp.Actions.SingleChoiceAction actionGroupType;
       
   }
}
