/*
 * Adds a View choice to root list views that switches between the activity worksheet list and the
 * full activity list. Activation fills the choice with both model views when the current view is
 * one of them. Choosing one opens that list in a new object space and closes the current view.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;

namespace DALMERO.Module.ViewControllers {
    public class SchedulerWorksheetSelectionVC : ViewController {
        private System.ComponentModel.IContainer components;
        private SingleChoiceAction actionSchedulerView;

        public SchedulerWorksheetSelectionVC() {
            InitializeComponent();
            this.RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Items are cleared on every activation so they do not pile up. On any other list view
            // the choice stays empty.
            actionSchedulerView.Items.Clear();
            string ws = "ActivityWorksheet_ListView";
            string all = "Activity_ListView";
            if (this.View.Id == ws || this.View.Id == all) {
                AddItemToAction(ws);
                AddItemToAction(all);
            }
        }
        void AddItemToAction(string viewid) {
            IModelNode node = Application.Model.Views[viewid];
            // The caption comes from the model view's Caption, and the model node itself is kept
            // as Data for the execute handler.
            ChoiceActionItem item = new ChoiceActionItem(node.GetValue<string>("Caption"), node);
            if (this.View.Id == viewid) {
                actionSchedulerView.SelectedItem = item;
            }
            actionSchedulerView.Items.Add(item);
        }

        private void actionSchedulerView_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            IModelListView listmodel = e.SelectedChoiceActionItem.Data as IModelListView;
            IObjectSpace os = Application.CreateObjectSpace();
            // The list is built from the model's class and ID, in a fresh object space that is
            // separate from the view being closed.
            ListView lv = Application.CreateListView(listmodel.Id, Application.CreateCollectionSource(os,listmodel.ModelClass.TypeInfo.Type, listmodel.Id),true);
            Application.ShowViewStrategy.ShowView(new ShowViewParameters(lv), new ShowViewSource(Frame, actionSchedulerView));
            this.View.Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionSchedulerView = new SingleChoiceAction(this.components);
            this.actionSchedulerView.Caption = "View";
            this.actionSchedulerView.Category = "View";
            this.actionSchedulerView.Id = "actionSchedulerView";
            this.actionSchedulerView.ImageName = "BO_Activity";
            this.actionSchedulerView.Tag = null;
            this.actionSchedulerView.TypeOfView = null;
            this.actionSchedulerView.Execute += new SingleChoiceActionExecuteEventHandler(this.actionSchedulerView_Execute);
            this.TargetViewNesting = Nesting.Root;
            this.TargetViewType = ViewType.ListView;
            this.TypeOfView = typeof(ListView);
        }
    }
}
