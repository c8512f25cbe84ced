/*
 * Adds record-editing actions to the QueryResult list shown inside a QueryDefinition detail view.
 * Several handlers reach the owning definition by casting the object space's Owner to a
 * DetailView. Import lets the user pick existing results of the same DataType and links copies of
 * them to the definition. Add Column appends a field to every selected result, and Copy duplicates
 * the selection. New and Delete act on the QueryDefinition_Results_ListView. All actions are built
 * and registered in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Data;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using LorveRel.Module.BusinessObjects;
using DevExpress.ExpressApp.Xpo;
using System.Collections.Generic;

namespace LorveRel.Module.Controllers
{
    public class QueryResultListViewController : ViewController
    {
        private System.ComponentModel.IContainer components;

        public QueryResultListViewController()
        {
            InitializeComponent();
            TargetObjectType = typeof(LorveRel.Module.BusinessObjects.QueryResult);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void actionAddExistingResults_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
        }

        private void actionAddExistingResults_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            var queryDefinition = ((DetailView)ObjectSpace.Owner).CurrentObject as QueryDefinition;
            var type = queryDefinition.DataType;
            // The popup lists results in the default lookup list view, in a separate object space,
            // filtered to the definition's DataType. The criterion is keyed by this controller's
            // name.
            var listView = Application.Model.BOModel.GetClass(typeof(LorveRel.Module.BusinessObjects.QueryResult)).DefaultLookupListView;
            var objectSpace = Application.CreateObjectSpace();
            var collectionSource = Application.CreateCollectionSource(objectSpace, typeof(LorveRel.Module.BusinessObjects.QueryResult), listView.Id);
            collectionSource.Criteria.Add(this.Name, new GroupOperator(GroupOperatorType.And,
                                        new BinaryOperator("DataType", (object)type)));
            e.View = Application.CreateListView(listView, collectionSource, true);
            e.Context = TemplateContext.LookupWindow;
            e.DialogController.Accepting += new System.EventHandler<DialogControllerAcceptingEventArgs>(AddExistingResults_Accepting);
        }

        private void AddExistingResults_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            var queryDefinition = ((DetailView)ObjectSpace.Owner).CurrentObject as QueryDefinition;
            foreach (QueryResult queryResult in e.AcceptActionArgs.SelectedObjects)
            {
                // Each picked result is brought into this view's object space and cloned there.
                // The copy, not the picked result, gains the link to this definition, so the
                // picked result keeps only its own definitions.
                object clonedObject = View.ObjectSpace.GetObject<QueryResult>(queryResult);
                DevExpress.Persistent.Base.Cloner cloner = new DevExpress.Persistent.Base.Cloner();
                var cloned = (LorveRel.Module.BusinessObjects.QueryResult)cloner.CloneTo(clonedObject, typeof(LorveRel.Module.BusinessObjects.QueryResult));
                cloned.QueryDefinitions.Add(View.ObjectSpace.GetObject<QueryDefinition>(queryDefinition));
            }
            View.Refresh();
        }

        private void actionAddColumn_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            var objectSpace = Application.CreateObjectSpace();
            // The dialog edits a fresh QueryResultFieldParams in its own object space, and only
            // its values are read when the user accepts.
            e.View = Application.CreateDetailView(objectSpace, objectSpace.CreateObject<QueryResultFieldParams>());
            e.DialogController.Accepting += AddColumn_Accepting;
        }

        private void AddColumn_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            var templatefield = e.AcceptActionArgs.CurrentObject as QueryResultFieldParams;
            for (int i = 0; i < View.SelectedObjects.Count; i++)
            {
                var result = View.SelectedObjects[i] as QueryResult;
                var columns = result.QueryFields;
                // A field is added only when no existing field has the same FieldName; a second
                // request for the same property path on one result is skipped. New fields are
                // created in this view's object space.
                if (columns.Where(x => x.FieldName == templatefield.PropertyName).Count() == 0)
                {
                    var col = ObjectSpace.CreateObject<QueryResultField>();
                    col.FieldName = templatefield.PropertyName;
                    col.DisplayName = templatefield.Name;
                    col.Group = templatefield.Group;
                    result.QueryFields.Add(col);
                }
            }
        }

        private void actionCopySelected_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (QueryResult queryResult in View.SelectedObjects)
            {
                object clonedObject = View.ObjectSpace.GetObject<QueryResult>(queryResult);
                DevExpress.Persistent.Base.Cloner cloner = new DevExpress.Persistent.Base.Cloner();
                var cloned = (LorveRel.Module.BusinessObjects.QueryResult)cloner.CloneTo(clonedObject, typeof(LorveRel.Module.BusinessObjects.QueryResult));
                // The copy is marked with a trailing asterisk and saved right away.
                cloned.Name +="*";
                cloned.Save();
            }
        }

        private void actionNewQueryDefinition_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The new result takes the owning definition's DataType, is added to the list and
            // becomes the current object.
            var queryDefinition = (QueryDefinition)((DetailView)View.ObjectSpace.Owner).CurrentObject;
            var result = View.ObjectSpace.CreateObject<QueryResult>();
            result.DataType = queryDefinition.DataType;
            (View as ListView).CollectionSource.Add(result);
            View.CurrentObject = result;

        }

        private void actionDeleteQueryDefinition_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The selection is copied into a list first, because removing items from the
            // collection source during the loop could change the selection being enumerated.
            foreach (var item in (View.SelectedObjects).OfType<QueryResult>().ToList())
            {
                (item as LorveRel.Module.BusinessObjects.QueryResult).Delete();
                (View as DevExpress.ExpressApp.ListView).CollectionSource.Remove(item);
            }
            View.RefreshDataSource();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Delete is enabled only when every selected result belongs to fewer than two query
        /// definitions (TrueForAll over QueryDefinitions.Count &lt; 2). Copy and Delete need a
        /// selection, and New and Delete apply only to the QueryDefinition_Results_ListView.
        /// </summary>
        private void InitializeComponent()
        {
            this.actionAddExistingResults = new DevExpress.ExpressApp.Actions.PopupWindowShowAction();
            this.actionAddColumn = new DevExpress.ExpressApp.Actions.PopupWindowShowAction();
            this.actionCopySelected = new DevExpress.ExpressApp.Actions.SimpleAction();
            this.actionNewQueryDefinition = new DevExpress.ExpressApp.Actions.SimpleAction();
            this.actionDeleteQueryDefinition = new DevExpress.ExpressApp.Actions.SimpleAction();
            // 
            // actionAddExistingResults
            // 
            this.actionAddExistingResults.AcceptButtonCaption = null;
            this.actionAddExistingResults.CancelButtonCaption = null;
            this.actionAddExistingResults.Caption = "Import";
            this.actionAddExistingResults.Category = "RecordEdit";
            this.actionAddExistingResults.ConfirmationMessage = null;
            this.actionAddExistingResults.Id = "actionAddExistingResults";
            this.actionAddExistingResults.ImageName = "Action_Search";
            this.actionAddExistingResults.ToolTip = null;
            this.actionAddExistingResults.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.actionAddExistingResults_CustomizePopupWindowParams);
            this.actionAddExistingResults.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.actionAddExistingResults_Execute);
            // 
            // actionAddColumn
            // 
            this.actionAddColumn.AcceptButtonCaption = null;
            this.actionAddColumn.CancelButtonCaption = null;
            this.actionAddColumn.Caption = "Add Column";
            this.actionAddColumn.Category = "RecordEdit";
            this.actionAddColumn.ConfirmationMessage = null;
            this.actionAddColumn.Id = "actionAddColumn";
            this.actionAddColumn.ToolTip = null;
            this.actionAddColumn.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.actionAddColumn_CustomizePopupWindowParams);
            // 
            // actionCopySelected
            // 
            this.actionCopySelected.Caption = "Copy Selected Results";
            this.actionCopySelected.ConfirmationMessage = "Are you sure you would like to copy the selected QueryResults?";
            this.actionCopySelected.Id = "actionCopySelected";
            this.actionCopySelected.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.actionCopySelected.ToolTip = null;
            this.actionCopySelected.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionCopySelected_Execute);

            // 
            // actionNewQueryDefinition
            // 
            this.actionNewQueryDefinition.Caption = "New";
            this.actionNewQueryDefinition.Category = "ObjectsCreation";
            this.actionNewQueryDefinition.ConfirmationMessage = null;
            this.actionNewQueryDefinition.Id = "actionNewQueryDefinition";
            this.actionNewQueryDefinition.ImageName = "Action_New";
            this.actionNewQueryDefinition.TargetViewId = "QueryDefinition_Results_ListView";
            this.actionNewQueryDefinition.ToolTip = null;
            this.actionNewQueryDefinition.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionNewQueryDefinition_Execute);
            // 
            // actionDeleteQueryDefinition
            // 
            this.actionDeleteQueryDefinition.Caption = "Delete";
            this.actionDeleteQueryDefinition.Category = "Edit";
            this.actionDeleteQueryDefinition.ConfirmationMessage = null;
            this.actionDeleteQueryDefinition.Id = "actionDeleteQueryDefinition";
            this.actionDeleteQueryDefinition.ImageName = "Action_Delete";
            this.actionDeleteQueryDefinition.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.actionDeleteQueryDefinition.TargetObjectsCriteria = "QueryDefinitions.Count < 2";
            this.actionDeleteQueryDefinition.TargetObjectsCriteriaMode 
                = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.actionDeleteQueryDefinition.TargetViewId = "QueryDefinition_Results_ListView";
            this.actionDeleteQueryDefinition.ToolTip = null;
            this.actionDeleteQueryDefinition.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionDeleteQueryDefinition_Execute);

            this.Actions.Add(actionAddExistingResults);
            this.Actions.Add(actionAddColumn);
            this.Actions.Add(actionCopySelected);
            this.Actions.Add(actionNewQueryDefinition);
            this.Actions.Add(actionDeleteQueryDefinition);
        }
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction actionAddExistingResults;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction actionAddColumn;
        private DevExpress.ExpressApp.Actions.SimpleAction actionCopySelected;
        private DevExpress.ExpressApp.Actions.SimpleAction actionNewQueryDefinition;
        private DevExpress.ExpressApp.Actions.SimpleAction actionDeleteQueryDefinition;
    }
}
