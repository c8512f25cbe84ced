/*
 * Replaces the standard New action in the field-set all-field-details list view with a wizard. On
 * activation it cancels every New execution and, in the cancel handler, opens a FieldWrapper in a
 * new modal window with the wizard context. When that window's object space commits, a
 * FieldDetails linking the created Field to the owning FieldSet is added in this view's object
 * space and the list reloads. It also removes every New choice whose data is a type other than
 * Field, and it unsubscribes its handlers on deactivation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using LandaTec.Module.Models.FieldSets;
using DevExpress.ExpressApp.SystemModule;
using MilaRix.Win.Utils;

namespace LandaTec.Module.Win.ViewControllers {
    public partial class HijackNewFieldButtonVC : DevExpress.ExpressApp.ViewController {
        public HijackNewFieldButtonVC() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewId = "FieldSet_AllFieldDetails_ListView";
        }

        protected override void OnActivated() {
            base.OnActivated();
            Frame.GetController<NewObjectViewController>().NewObjectAction.Executing += 
                new System.ComponentModel.CancelEventHandler(NewObjectAction_Executing);
            Frame.GetController<NewObjectViewController>().NewObjectAction.ExecuteCanceled += 
                new EventHandler<ActionBaseEventArgs>(NewObjectAction_ExecuteCanceled);

            // Items are collected first and removed afterwards, because removing inside the
            // indexed loop would shift later items while count stays fixed; items whose Data is
            // not a Type are kept.
            int count = Frame.GetController<NewObjectViewController>().NewObjectAction.Items.Count;
            List<ChoiceActionItem> removables = new List<ChoiceActionItem>();
            for (int i = 0; i < count; i++){
                if (Frame.GetController<NewObjectViewController>().NewObjectAction.Items[i].Data is Type &&
                    Frame.GetController<NewObjectViewController>().NewObjectAction.Items[i].Data as Type != 
                    typeof(Field)) {
                    removables.Add(Frame.GetController<NewObjectViewController>().NewObjectAction.Items[i]);
                }
            }
            removables.ForEach((item) => Frame.GetController<NewObjectViewController>().NewObjectAction.Items.Remove(item));
        }

        protected override void OnDeactivated() {
            Frame.GetController<NewObjectViewController>().NewObjectAction.Executing -= 
                new System.ComponentModel.CancelEventHandler(NewObjectAction_Executing);
            Frame.GetController<NewObjectViewController>().NewObjectAction.ExecuteCanceled -= 
                new EventHandler<ActionBaseEventArgs>(NewObjectAction_ExecuteCanceled);
            base.OnDeactivated();
        }

        private void NewObjectAction_ExecuteCanceled(object sender, ActionBaseEventArgs e) {
            // A separate object space keeps the wizard's edits apart from this view's until they
            // are committed; its Committed event drives space_Committed.
            IObjectSpace space = Application.CreateObjectSpace();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(space, space.CreateObject<FieldWrapper>());
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.Context = "WizardDetailViewForm";

            space.Committed += new EventHandler(space_Committed);

            Application.ShowViewStrategy.ShowView(e.ShowViewParameters,
                new ShowViewSource(Frame, e.Action));
        }

        private void space_Committed(object sender, EventArgs e) {
            // The sender is the wizard's object space; GetObject brings the created Field into
            // this view's object space so the new FieldDetails can reference it, and the FieldSet
            // comes from the view that owns this list's object space.
            FieldDetails detail = View.ObjectSpace.CreateObject<FieldDetails>();
            detail.Field = 
                View.ObjectSpace.GetObject<Field>(
                ((((sender as IObjectSpace).Owner as DetailView).CurrentObject as FieldWrapper).CreatedField));
            detail.FieldSet = (View.ObjectSpace.Owner as View).CurrentObject as FieldSet;
            (View as ListView).CollectionSource.Reload();
        }

        private void NewObjectAction_Executing(object sender, CancelEventArgs e) {
            // Cancelling stops the default new-object view; the action then raises
            // ExecuteCanceled, which opens the wizard instead.
            e.Cancel = true;
        }
    }
}
