using System;
using DevExpress.ExpressApp;
using DevExpress.XtraScheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.Persistent.Base;

namespace OmegaScheduler.Win.ViewControllers
{
    ///<summary>
    /// Represents a View Controller which allows you to configure a conditional appearance rule.
    /// 
    /// <para>For a description of available ViewController's properties, refer to the following help topic: <see href="DevExpress.ExpressApp.ViewController2.Properties.htm">ViewController Properties</see>.</para>
    ///</summary>
    public partial class ReadOnlyAppointmentsVC : ViewController
    {
        SchedulerListEditor editor;
        public ReadOnlyAppointmentsVC()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.ListView;
        }
        
        /// <summary>
        /// Only object types with a ReadOnly member get the per-appointment check. For other types,
        /// the editor's edit settings stay as they were.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

            if (View.ObjectTypeInfo.FindMember("ReadOnly") == null)
                return;

            editor = (View as ListView).Editor as SchedulerListEditor;
            if (editor != null && editor.SchedulerControl != null)
            {
                // Custom makes the scheduler raise AllowAppointmentEdit for each appointment.
                editor.OptionsCustomization.AllowAppointmentEdit = UsedAppointmentType.Custom;
                editor.SchedulerControl.AllowAppointmentEdit += new AppointmentOperationEventHandler(SchedulerControl_AllowAppointmentEdit);
            }
        }

        /// <summary>
        /// Editing is forbidden when the row's ReadOnly value is true. An appointment without a row
        /// keeps the event's default.
        /// </summary>
        void SchedulerControl_AllowAppointmentEdit(object sender, AppointmentOperationEventArgs e)
        {
            object o = e.Appointment.GetRow(editor.StorageBase);
            if (o != null)
            {
                // Convert.ToBoolean returns false for null, so a null ReadOnly value allows
                // editing.
                e.Allow = !Convert.ToBoolean(ReflectionHelper.GetMemberValue(o, "ReadOnly"));
            }
        }

        protected override void OnDeactivated()
        {
            if (editor != null && editor.SchedulerControl!=null)
            {
                editor.SchedulerControl.AllowAppointmentEdit -= new AppointmentOperationEventHandler(SchedulerControl_AllowAppointmentEdit);
            }
            editor = null;
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

    }
}
