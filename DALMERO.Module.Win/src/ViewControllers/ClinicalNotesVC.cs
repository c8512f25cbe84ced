/*
 * Fills in a blank ClinicalNote Subject from the note's rich text just before the object is saved.
 * While the controller is active on a ClinicalNote detail view, it listens to the object space's
 * ObjectSaving event. On each save it scans the view's rich text editors for the one with id Note
 * and uses that editor's plain text as the subject, cut to 50 characters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using OmegaFramework.Module.Win.PropertyEditors;
using OmegaFramework.Module.Win.Controls;
using DevExpress.ExpressApp.Actions;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Win.ViewControllers
{
    public class ClinicalNotesVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        public ClinicalNotesVC()
        {
            InitializeComponent();

            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            ObjectSpace.ObjectSaving += ObjectSpace_ObjectSaving;
        }

        protected override void OnDeactivated()
        {
            ObjectSpace.ObjectSaving -= ObjectSpace_ObjectSaving;
            base.OnDeactivated();
        }

        private void ObjectSpace_ObjectSaving(object sender, ObjectManipulatingEventArgs e)
        {
            ClinicalNote cn = e.Object as ClinicalNote;
            if (cn != null)
            {
                // A subject the user typed is kept; only a null or empty subject is derived from
                // the note.
                if (cn.Subject == null || cn.Subject == "")
                {
                    foreach (RichTextPropertyEditor item in (View as DetailView).GetItems<RichTextPropertyEditor>())
                    {
                        // The editor's wrapper control and its RichEdit must already exist,
                        // otherwise the text cannot be read and the subject stays blank.
                        if (item.Id== "Note" && item.Control as RichEditWrapperControl != null && (item.Control as RichEditWrapperControl).RichEdit != null)
                        {
                            // Example: a 30-character note becomes the subject whole, and a
                            // 120-character note gives its first 50 characters. The length test
                            // keeps Substring from being called on text shorter than 50, where it
                            // would throw.
                            if ((item.Control as RichEditWrapperControl).RichEdit.Text.Length <= 50)
                            {
                                cn.Subject = (item.Control as RichEditWrapperControl).RichEdit.Text;
                            }
                            else
                            {
                                cn.Subject = (item.Control as RichEditWrapperControl).RichEdit.Text.Substring(0, 50);
                            }
                        }
                    }
                }
            }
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
            this.TargetObjectType = typeof(ClinicalNote);
            this.TargetViewType = ViewType.DetailView;
            this.TypeOfView = typeof(DetailView);
        }
    }
}
