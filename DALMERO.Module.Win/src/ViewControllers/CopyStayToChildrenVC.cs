/*
 * Copies a Stay onto each child of the stay's client. This happens either on demand through the
 * action, or once automatically after a new stay is first saved. Unless the program options switch
 * the feature off, the action is enabled only while the current stay belongs to a Client with
 * children, and this is checked again whenever the current object changes. For a new stay in a
 * detail view, a Committed handler runs the copy after the first commit and commits again if the
 * copy left changes. Each copy is made with Cloner and points to the child as its person and to
 * the source stay as MasterStay.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using DALMERO.Module.Models.Stays;
using DALMERO.Module.Models.Clients;
using MilaRix.Models;
using MilaRix;
using DevExpress.XtraEditors;
using DevExpress.Persistent.Base;
using System.Linq;
using DevExpress.Data.Filtering;
using System.Windows.Forms.VisualStyles;
using DevExpress.XtraLayout;

namespace DALMERO.Module.Win.ViewControllers
{
    public class CopyStayToChildrenVC : ViewController
    {
        /// <summary>
        /// Keeps the Committed handler from copying again, including on the commit it issues
        /// itself. Once set it stays set, so one controller instance makes the automatic copy at
        /// most once.
        /// </summary>
        private bool hasCommitted = false;
        private System.ComponentModel.IContainer components;
        private SimpleAction actionCopyStayToChildren;

        public CopyStayToChildrenVC()
        {
            InitializeComponent();
            this.TargetObjectType = typeof(Stay);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Options are read from the view's object space at activation, so a changed option
            // takes effect the next time the controller activates.
            if (!ApplicationOptions.GetInstance<Models.Options.ProgramOptions>(View.ObjectSpace).DisableCopyStayToChildren)
            {
                View.CurrentObjectChanged += View_CurrentObjectChanged;
                actionCopyStayToChildren.Active[this.Name] = CheckIfClientHasChildren();
                // Only a new, unsaved stay in a detail view gets the automatic copy; existing
                // stays rely on the action.
                if (View.CurrentObject != null && View.ObjectSpace.IsNewObject(View.CurrentObject) && View is DetailView && CheckIfClientHasChildren())
                {
                    View.ObjectSpace.Committed += ObjectSpace_Committed;
                }
            }
            else
            {
                actionCopyStayToChildren.Active[this.Name] = false;
            }

        }

        private bool CheckIfClientHasChildren()
        {
            if (View.CurrentObject != null && View.CurrentObject is Stay && (View.CurrentObject as Stay).GenericPerson is Client && ((View.CurrentObject as Stay).GenericPerson as Client).Children.Count > 0)
            {
                return true;
            }
            return false;
        }

        private void CopyStayToChildren()
        {
            // Starts as null until the first duplicate is seen, then holds the user's answer: true
            // copies duplicates anyway and false skips them. The question is asked at most once
            // per run.
            bool? alreadyMessaged = null;
            // Answering No copies nothing at all.
            if (XtraMessageBox.Show("Do you want to copy this stay to the clients children?", "Copy Stay?", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Works over all selected stays, so several stays can be copied in one run.
                foreach (Stay s in View.SelectedObjects)
                {
                    if (s.GenericPerson is Client)
                    {
                        foreach (Child c in (s.GenericPerson as Client).Children)
                        {
                            // A duplicate is a child stay with the same admission date and time
                            // and the same discharge date and time. Example: if the child already
                            // has one such stay, duplicateCount is 1.
                            int duplicateCount = c.Stays.Where(x => x.AdmissionDate == s.AdmissionDate && x.AdmissionTime == s.AdmissionTime && x.DischargeDate == s.DischargeDate && x.DischargeTime == s.DischargeTime).Count();

                            if (alreadyMessaged == null && duplicateCount > 0)
                            {
                                if (XtraMessageBox.Show("There is already a stay at the same time on the child, do you want to continue?", "Duplicate", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    alreadyMessaged = true;
                                }
                                else
                                {
                                    alreadyMessaged = false;
                                }
                            }

                            // A child without a duplicate is always copied; a child with one is
                            // skipped only when the user answered No.
                            if (duplicateCount != 0 && alreadyMessaged == false) { continue; }
                            Cloner cloner = new Cloner();

                            Stay copy = cloner.CloneTo(s, typeof(Stay)) as Stay;
                            copy.GenericPerson = c;
                            copy.MasterStay = s;
                            copy.Save();
                        }
                    }
                }
            }
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            actionCopyStayToChildren.Active[this.Name] = CheckIfClientHasChildren();
        }

        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if (!hasCommitted)
            {
                hasCommitted = true;
                CopyStayToChildren();
                // Saving the copies needs a second commit, and the flag set above keeps that
                // commit from starting another copy.
                if (View.ObjectSpace.IsModified)
                {
                    View.ObjectSpace.CommitChanges();
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            // Removing the Committed handler does nothing when it was never attached, so both
            // unsubscribes can run in any case.
            View.CurrentObjectChanged -= View_CurrentObjectChanged;
            View.ObjectSpace.Committed -= ObjectSpace_Committed;
            base.OnDeactivated();
        }

        private void actionCopyStayToChildren_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            CopyStayToChildren();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionCopyStayToChildren = new SimpleAction(this.components);
            this.actionCopyStayToChildren.Caption = "Copy Stay To Child(ren)";
            this.actionCopyStayToChildren.Category = "View";
            this.actionCopyStayToChildren.ConfirmationMessage = null;
            this.actionCopyStayToChildren.Id = "actionCopyStayToChildren";
            this.actionCopyStayToChildren.ImageName = "CopyStay";
            this.actionCopyStayToChildren.ToolTip = null;
            this.actionCopyStayToChildren.Execute += new SimpleActionExecuteEventHandler(this.actionCopyStayToChildren_Execute);
            this.Actions.Add(this.actionCopyStayToChildren);
        }
    }
}
