/*
 * In list views whose editor is a scheduler, replaces in-place appointment editing with the New
 * action for ActivitySession. The controller turns in-place editing on for all appointments so the
 * scheduler raises AllowInplaceEditor, and its handler then always refuses the edit. When no
 * appointment is involved, the handler finds the New action item whose data is the ActivitySession
 * type and executes it. The handler is removed on deactivation if the scheduler control still
 * exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ListView = DevExpress.ExpressApp.ListView;
using DevExpress.ExpressApp;
using DevExpress.XtraScheduler;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Win.ViewControllers
{
    public class DefaultActivityTypeVC : ViewController
    {
        SchedulerListEditor editor;
        private System.ComponentModel.IContainer components;

        public DefaultActivityTypeVC()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            
            // For any other list editor the cast yields null and the controller does nothing.
            editor = ((View as ListView).Editor) as SchedulerListEditor;
            if (editor != null)
            {
                editor.SchedulerControl.OptionsCustomization.AllowInplaceEditor = UsedAppointmentType.All;
                editor.SchedulerControl.AllowInplaceEditor += DefaultActivityTypeVC_AllowInplaceEditor;
            }
        }

        protected override void OnDeactivated()
        {
            if ((editor != null) && (editor.SchedulerControl != null))
            {
                editor.SchedulerControl.AllowInplaceEditor -= DefaultActivityTypeVC_AllowInplaceEditor;
            }
            base.OnDeactivated();
        }

        void DefaultActivityTypeVC_AllowInplaceEditor(object sender, AppointmentOperationEventArgs e)
        {
            e.Allow = false;
            SingleChoiceAction newObjectAction = Frame.GetController<NewObjectViewController>().NewObjectAction;
            // An existing appointment is only refused, never opened here. The New action must also
            // be active, otherwise nothing is created.
            if ((e.Appointment == null) && newObjectAction.Active)
            {
                foreach (ChoiceActionItem item in newObjectAction.Items)
                {
                    // Only the first item for ActivitySession is executed, then the loop stops.
                    if (((item.Data as System.Type) == typeof(ActivitySession)))
                    {
                        newObjectAction.DoExecute(item);
                        break;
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
            this.TargetViewType = ViewType.ListView;
            this.TypeOfView = typeof(ListView);
        }
    }
}
