/*
 * Offers a Split Activity action on root views of ActivitySession or GenericPerson_Activity and
 * runs each selected object's SplitActivity method. SetActionStatus decides whether the action is
 * active. It runs on activation, on object changes in those views and on list selection changes.
 * The action shows when the current activity has more than one person or when more than one row is
 * selected; on other views it is hidden.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DALMERO.Module.Models.Activities;
using DevExpress.ExpressApp.Xpo;
using DALMERO.Module.Models.Clients;
using DevExpress.ExpressApp.Model;

namespace DALMERO.Module.ViewControllers {
    public class SplitActivitiesVC : ViewController {
        private System.ComponentModel.IContainer components;
        private SimpleAction actionSplitActivity;

        public SplitActivitiesVC() {
            InitializeComponent();
            this.TargetViewNesting = Nesting.Root;
        }
        protected override void OnActivated() {
            base.OnActivated();
            if (this.View != null && this.View.ObjectTypeInfo != null) {
                if (this.View.ObjectTypeInfo.Type == typeof(ActivitySession) || this.View.ObjectTypeInfo.Type == typeof(GenericPerson_Activity)) {
                    // Object changes are tracked only for the two activity types, because edits
                    // there can change how many people an activity has.
                    this.ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
                }
            }
            if (this.View != null && this.View is ListView) {
                (this.View as ListView).SelectionChanged += new EventHandler(SplitActivitiesVC_SelectionChanged);
            }
            SetActionStatus();
        }

        void SplitActivitiesVC_SelectionChanged(object sender, EventArgs e) {
            SetActionStatus();
        }

        void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
            SetActionStatus();
        }

        void SetActionStatus() {
            if (this.View != null && this.View.ObjectTypeInfo != null && this.View.ObjectTypeInfo.Type == typeof(ActivitySession)) {
                // For example, a session with three people, or two selected sessions, shows the
                // action, while one selected session with one person hides it.
                if ((this.View.CurrentObject != null && (this.View.CurrentObject as ActivitySession).GenericPerson.Count > 1) || this.View.SelectedObjects.Count > 1) {
                    this.actionSplitActivity.Active[this.Name] = true;
                    return;
                }
            }
            if (this.View != null && this.View.ObjectTypeInfo != null && this.View.ObjectTypeInfo.Type == typeof(GenericPerson_Activity)) {
                // Here the count comes from the link's parent session. When that session is null,
                // only a multi-row selection counts.
                if ((this.View.CurrentObject != null && (this.View.CurrentObject as GenericPerson_Activity).ActivitySession != null && (this.View.CurrentObject as GenericPerson_Activity).ActivitySession.GenericPerson.Count > 1) || this.View.SelectedObjects.Count > 1) {
                    this.actionSplitActivity.Active[this.Name] = true;
                    return;
                }
            }
            // Every other case reaches this line, including views of other types.
            this.actionSplitActivity.Active[this.Name] = false;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            // Detached unconditionally; removing a handler that was never added has no effect.
            this.ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            if (this.View != null && this.View is ListView) {
                (this.View as ListView).SelectionChanged -= new EventHandler(SplitActivitiesVC_SelectionChanged);
            }
            base.OnDeactivated();
        }

        private void actionSplitActivity_Execute(object sender, SimpleActionExecuteEventArgs e) {
            Type objType = this.View.ObjectTypeInfo.Type;
            foreach (object obj in this.View.SelectedObjects) {
                // The method is found by name on the view's type at run time, so each type needs a
                // public parameterless SplitActivity. If none exists, GetMethod returns null and
                // the call throws.
                objType.GetMethod("SplitActivity").Invoke(obj, null);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionSplitActivity = new SimpleAction(this.components);
            this.actionSplitActivity.Caption = "Split Activity";
            this.actionSplitActivity.ConfirmationMessage = "This will separate each client on this activity to have their own, and if future edits need to be made they will need to be done separately, are you sure you want to continue?";
            this.actionSplitActivity.Id = "actionSplitActivity";
            this.actionSplitActivity.ImageName = "SplitActivity";
            this.actionSplitActivity.ToolTip = null;
            this.actionSplitActivity.Execute += new SimpleActionExecuteEventHandler(this.actionSplitActivity_Execute);
            this.Actions.Add(this.actionSplitActivity);
        }
    }
}
