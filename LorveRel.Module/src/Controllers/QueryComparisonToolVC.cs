/*
 * Adds a "Query Comparison Tool" action under Tools to views of QueryDefinition. Running it
 * creates a new QueryComparison in a fresh object space and opens it as a popup detail view in a
 * separate window.
 */
namespace LorveRel.Module.Controllers
{
   using System;
   using System.ComponentModel;
   using DevExpress.ExpressApp;
   using DevExpress.Xpo;
   using DevExpress.ExpressApp.Actions;
   using LorveRel.Module.BusinessObjects;
   using DevExpress.ExpressApp.SystemModule;

   public class QueryComparisonToolVC : ViewController
   {
      private IContainer components;
      private SimpleAction actionQueryComparisonTool;

      public QueryComparisonToolVC()
      {
         InitializeComponent();
         RegisterActions(components);

         // Limits the controller, and so the action, to views whose object type is
         // QueryDefinition.
         this.TargetObjectType = typeof(QueryDefinition);
      }
      protected override void OnActivated()
      {
         base.OnActivated();
      }

      protected override void OnDeactivated()
      {
         base.OnDeactivated();
      }

      private void actionQueryComparisonTool_Execute(object sender, SimpleActionExecuteEventArgs e)
      {
         // A separate object space keeps the new comparison apart from the current view's objects
         // and changes.
         IObjectSpace os = Application.CreateObjectSpace();
         var x = os.CreateObject<QueryComparison>();

         e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, x);
         e.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
         e.ShowViewParameters.NewWindowTarget = NewWindowTarget.Separate;
         e.ShowViewParameters.Context = TemplateContext.PopupWindow;
         // DialogController gives the popup its dialog accept and cancel handling.
         e.ShowViewParameters.Controllers.Add(new DialogController());
      }

      protected override void Dispose(bool disposing)
      {
         // Disposes the designer container only on an explicit dispose and only if it was created.
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.actionQueryComparisonTool = new SimpleAction();
         this.actionQueryComparisonTool.Caption = "Query Comparison Tool";
         this.actionQueryComparisonTool.Category = "Tools";
         this.actionQueryComparisonTool.ConfirmationMessage = null;
         this.actionQueryComparisonTool.Id = "actionQueryComparisonTool";
         this.actionQueryComparisonTool.ImageName = "Navigation_Item_View";
         this.actionQueryComparisonTool.ToolTip = null;
         this.actionQueryComparisonTool.Execute += new SimpleActionExecuteEventHandler(this.actionQueryComparisonTool_Execute);
         this.Actions.Add(this.actionQueryComparisonTool);
      }
   }   
}
