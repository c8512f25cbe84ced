/*
 * Adds an action to the "FieldSet_AllFieldDetails_ListView" list that turns each selected Field
 * into a new FieldDetails. Each one is created in the list's object space and appended to the
 * FieldSet shown by the owning detail view. One commit follows the loop.
 */
using System.ComponentModel;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Win.MenuBuilders;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace LandaTec.Module.Win.ViewControllers
    {
    public class AddFieldDetailsVC : ViewController
        {
        private IContainer components;
        private SimpleAction actionAddSelectedQuestions;

        public AddFieldDetailsVC()
            {
            InitializeComponent();

            RegisterActions(components);
            }

        private void actionAddSelectedQuestions_Execute(object sender, SimpleActionExecuteEventArgs e)
            {
            // The owner of the object space must be a DetailView whose current object is a
            // FieldSet. With nothing selected, no details are added, but the commit below still
            // runs.
            foreach (Field field in ((View as ListView).SelectedObjects)) {              
                FieldDetails fd = View.ObjectSpace.CreateObject<FieldDetails>();
                fd.Field = field;
                
                //add to the field set
                ((View.ObjectSpace.Owner as DetailView).CurrentObject as FieldSet).FieldDetails.Add(fd);
            }
            // A single commit saves all the new details together.
            View.ObjectSpace.CommitChanges();
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            components = new Container();
            actionAddSelectedQuestions = new SimpleAction(components);
            actionAddSelectedQuestions.Caption = "Add Selected Questions";
            actionAddSelectedQuestions.ConfirmationMessage = null;
            actionAddSelectedQuestions.Id = "actionAddSelectedQuestions";
            actionAddSelectedQuestions.ImageName = null;
            actionAddSelectedQuestions.Shortcut = null;
            actionAddSelectedQuestions.Tag = null;
            actionAddSelectedQuestions.TargetObjectsCriteria = null;
            actionAddSelectedQuestions.TargetViewId = null;
            actionAddSelectedQuestions.ToolTip = null;
            actionAddSelectedQuestions.TypeOfView = null;
            actionAddSelectedQuestions.Execute += new SimpleActionExecuteEventHandler(actionAddSelectedQuestions_Execute);
            TargetViewId = "FieldSet_AllFieldDetails_ListView";
            }
        }
    }
