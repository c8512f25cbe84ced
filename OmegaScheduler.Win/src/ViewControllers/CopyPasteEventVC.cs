/*
 * Adds Ctrl+C / Ctrl+V copying of appointments to list views shown in the scheduler list editor.
 * Once the view's controls exist, the controller hooks the scheduler's KeyDown event and turns off
 * the control's own appointment copying; deactivation unhooks the handler. Ctrl+C remembers the
 * first selected appointment, and Ctrl+V pastes a copy of it into the currently selected time
 * interval. When the appointment's row is a persistent object implementing IEvent, that object is
 * cloned, saved and committed; otherwise a plain appointment copy is added to the scheduler
 * storage.
 */
using System;
using System.ComponentModel;
using System.Text;
using DevExpress.XtraScheduler;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp.Scheduler.Win;
using System.Windows.Forms;
using ListView = DevExpress.ExpressApp.ListView;

namespace OmegaScheduler.Win.ViewControllers
{
    public partial class CopyPasteEventVC : ViewController<ListView>
    {
        SchedulerListEditor editor;
        /// <summary>
        /// Appointment remembered by the last Ctrl+C; it is kept after pasting, so one copy can be
        /// pasted several times, and stays null until Ctrl+C is pressed with a selection.
        /// </summary>
        private Appointment apt;

        public CopyPasteEventVC()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }

        

        void SchedulerControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C && editor.SchedulerControl.SelectedAppointments.Count != 0)
            {
                apt = editor.SchedulerControl.SelectedAppointments[0];
            }

            // A paste needs a remembered appointment and a selected interval of non-zero length;
            // the copy takes that interval's start and end, so its length follows the selection,
            // not the original appointment.
            if (e.Control && e.KeyCode == Keys.V && apt != null && editor.SchedulerControl.SelectedInterval.Duration != TimeSpan.Zero)
            {
                // The appointment is looked up again by its Id to reach the data row behind it in
                // the storage.
                object evnt = editor.StorageBase.Appointments.GetObjectRow(editor.StorageBase.Appointments.GetAppointmentById(apt.Id));
                if (evnt is BaseObject && typeof(IEvent).IsAssignableFrom(evnt.GetType()))
                {
                    DevExpress.Persistent.Base.Cloner c = new DevExpress.Persistent.Base.Cloner();
                    // The clone is a new object of the same runtime type, and its start and end
                    // are overwritten before it is saved.
                    BaseObject target = c.CloneTo(evnt, evnt.GetType()) as BaseObject;
                    ((IEvent)target).StartOn = editor.SchedulerControl.SelectedInterval.Start;
                    ((IEvent)target).EndOn = editor.SchedulerControl.SelectedInterval.End;
                    // With a resource selected, ResourceId is rewritten as ResourceIds XML, using
                    // the type name of the resource id as Type and its id as Value. Otherwise the clone keeps
                    // the copied value.
                    if (editor.SchedulerControl.SelectedResource!=null && editor.SchedulerControl.SelectedResource.Id!=null)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("<ResourceIds>");
                        sb.AppendFormat("<ResourceId Type=\"{0}\" Value=\"{1}\" />",editor.SchedulerControl.SelectedResource.Id.GetType().FullName,editor.SchedulerControl.SelectedResource.Id);
                        sb.AppendLine("</ResourceIds>");
                        ((IEvent)target).ResourceId = sb.ToString(); 
                    }
                    // Saving and then committing through the view's object space stores the clone;
                    // the refresh runs only while the refresh action is active, so the list shows
                    // the new event.
                    target.Save();
                    View.ObjectSpace.CommitChanges();
                    if (Frame.GetController<RefreshController>().RefreshAction.Active)
                    {
                        Frame.GetController<RefreshController>().RefreshAction.DoExecute();
                    }
                }
                else
                {
                    // Without a persistent IEvent row, the copy goes only into the scheduler's
                    // storage and nothing is committed here.
                    Appointment target = apt.Copy();
                    target.Start = editor.SchedulerControl.SelectedInterval.Start;
                    target.End = editor.SchedulerControl.SelectedInterval.End;
                    editor.SchedulerControl.Storage.Appointments.Add(target);
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            editor = View.Editor as SchedulerListEditor;
            if (editor != null)
            {
                editor.SchedulerControl.KeyDown += new KeyEventHandler(SchedulerControl_KeyDown);
                // Built-in copying is turned off so that the key handler above is the control's
                // only way to copy appointments.
                editor.SchedulerControl.OptionsCustomization.AllowAppointmentCopy = UsedAppointmentType.None;
            }
        }


        protected override void OnDeactivated()
        {
            if (editor != null && editor.SchedulerControl != null)
            {
                editor.SchedulerControl.KeyDown -= new KeyEventHandler(SchedulerControl_KeyDown);
            }
            base.OnDeactivated();
        }

        
    }
}
