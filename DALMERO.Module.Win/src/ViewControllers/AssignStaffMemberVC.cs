/*
 * Works in Activity detail views. It hooks the frame's New action so that a newly created
 * ActivitySession with exactly one resource gets that resource as its StaffMember. The handler is
 * attached in OnActivated and detached in OnDeactivated, so each activation adds one subscription
 * and removes it again.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using DALMERO.Module.Models.Activities;
using DevExpress.Persistent.Base;

namespace DALMERO.Module.Win.ViewControllers
{
    public class AssignStaffMemberVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        public AssignStaffMemberVC()
        {
            InitializeComponent();
            this.TargetObjectType = typeof(Activity);
            this.TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            this.Frame.GetController<NewObjectViewController>().NewObjectAction.Executed += NewObjectAction_Executed;
        }

        private void NewObjectAction_Executed(object sender, ActionBaseEventArgs e)
        {
            // The created object is read by member path through ReflectionHelper; a null result is
            // ignored by the test below.
            object o = ReflectionHelper.GetMemberValue(e,"ShowViewParameters.CreatedView.CurrentObject");
            // With zero resources or with several, StaffMember is left unset because no single
            // choice follows from them.
            if (o != null && o is ActivitySession && (o as ActivitySession).Resources.Count == 1)
            {
                (o as ActivitySession).StaffMember = (o as ActivitySession).Resources[0];
            }
        }

        protected override void OnDeactivated()
        {
            this.Frame.GetController<NewObjectViewController>().NewObjectAction.Executed -= NewObjectAction_Executed;
            base.OnDeactivated();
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
        }

    }
}
