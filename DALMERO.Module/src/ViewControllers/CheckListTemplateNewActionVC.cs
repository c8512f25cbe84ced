/*
 * Adds a New Template button, in the PopupActions category, to root list views of
 * CheckListTemplate; pressing it runs the standard New action with that action's first item.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DALMERO.Module.Models.CheckLists;

namespace DALMERO.Module.ViewControllers {
    public class CheckListTemplateNewActionVC : ViewController {
        private System.ComponentModel.IContainer components;
        private SimpleAction actionNewTemplate;
        public CheckListTemplateNewActionVC() {
            InitializeComponent();
            RegisterActions(components);
        }
        private void actionNewTemplate_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Items[0] is the first entry in the New action's list of types; if that list is empty
            // the indexer throws.
            Frame.GetController<NewObjectViewController>().NewObjectAction.DoExecute(Frame.GetController<NewObjectViewController>().NewObjectAction.Items[0]);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            actionNewTemplate = new SimpleAction(components);
            actionNewTemplate.Caption = "New Template";
            actionNewTemplate.Category = "PopupActions";
            actionNewTemplate.Id = "actionNewTemplate";
            actionNewTemplate.Tag = null;
            actionNewTemplate.TargetViewNesting = Nesting.Root;
            actionNewTemplate.TargetViewType = ViewType.ListView;
            actionNewTemplate.Execute += new SimpleActionExecuteEventHandler(actionNewTemplate_Execute);
            TargetObjectType = typeof(CheckListTemplate);
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
        }
    }
}
