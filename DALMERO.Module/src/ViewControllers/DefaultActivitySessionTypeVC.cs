/*
 * Fills in defaults on an ActivitySession from its one linked person. While the session's
 * GenericPerson list view is shown, the controller waits for the next change to any object in the
 * list's object space; it then unsubscribes and, if the parent session has no SessionType and
 * exactly one linked person, copies that person's default session type, default program type and
 * current location onto the session.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.ViewControllers {
    public class DefaultActivitySessionTypeVC : ViewController {
        private DetailView parentDetailView;
        private System.ComponentModel.IContainer components;
        public DefaultActivitySessionTypeVC() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
        }

        protected override void OnDeactivated() {
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }

        void View_CurrentObjectChanged(object sender, EventArgs e) {
            AttachEvents();
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            AttachEvents();
        }

        private void AttachEvents() {
            // Called when controls are created and on every current-object change; each call adds
            // another subscription, and each run of the handler removes one.
            View.ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
        }

        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
            // Unsubscribing first makes the handler act once per subscription, so later edits in
            // the list do not apply defaults again.
            View.ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            parentDetailView = View.ObjectSpace.Owner as DetailView;
            if (parentDetailView != null) {
                ActivitySession session = parentDetailView.CurrentObject as ActivitySession;
                if (session != null) {
                    // Only SessionType is tested, so ProgramType and ServiceLocation are
                    // overwritten even when already set.
                    if (session.SessionType == null && session.GenericPerson.Count == 1 &&
                        session.GenericPerson[0] != null && session.GenericPerson[0].GenericPerson != null) {
                        session.SessionType = session.GenericPerson[0].GenericPerson.DefaultSessionType;
                        session.ProgramType = session.GenericPerson[0].GenericPerson.DefaultProgramType;
                        session.ServiceLocation = session.GenericPerson[0].GenericPerson.CurrentLocation;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            TargetViewId = "ActivitySession_GenericPerson_ListView";
            TypeOfView = typeof(View);
        }
    }
}
