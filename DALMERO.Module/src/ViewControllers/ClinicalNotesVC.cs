/*
 * Locks clinical notes against editing once they reach an age set in the program options, and
 * keeps the DateCreated and CreatedBy columns read-only in list views. The check runs when the
 * view's controls are created and again each time the current object changes.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using MilaRix.Models;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Options;
using DevExpress.ExpressApp.SystemModule;

namespace DALMERO.Module.ViewControllers {
    public class ClinicalNotesVC : ViewController {
        private System.ComponentModel.IContainer components;
        public ClinicalNotesVC() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            SetViewProperties();
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
        }

        protected override void OnDeactivated() {
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e) {
            SetViewProperties();
        }

        void SetViewProperties()
        {
            // The limit comes from the ProgramOptions read through this view's XPO session; 0
            // turns the age lock off.
            var days = ApplicationOptions.GetInstance<ProgramOptions>((View.ObjectSpace as XPObjectSpace).Session).DaysUntilNotesAreLocked;
            if (View.CurrentObject != null && days != 0)
            {
                // Days counts whole days, so with a limit of 7 a note 6 days 23 hours old stays
                // editable and one 7 days 1 hour old is locked; a new unsaved note stays editable.
                // Keying by this controller's Name leaves other AllowEdit keys in force.
                View.AllowEdit[Name] = (DateTime.Now.Subtract((View.CurrentObject as ClinicalNote).DateCreated).Days < days)
                    || View.ObjectSpace.IsNewObject(View.CurrentObject);
            }

            // The column indexer returns null when the model has no such column, hence the check
            // before setting it read-only.
            if (View is DevExpress.ExpressApp.ListView &&
                ((View.Model as DevExpress.ExpressApp.Model.IModelListView).Columns)["DateCreated"] != null)
            {
                ((View.Model as DevExpress.ExpressApp.Model.IModelListView).Columns)["DateCreated"].AllowEdit = false;
            }

            if (View is DevExpress.ExpressApp.ListView &&
                ((View.Model as DevExpress.ExpressApp.Model.IModelListView).Columns)["CreatedBy"] != null)
            {
                ((View.Model as DevExpress.ExpressApp.Model.IModelListView).Columns)["CreatedBy"].AllowEdit = false;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            TargetObjectType = typeof(ClinicalNote);
        }
    }
}
