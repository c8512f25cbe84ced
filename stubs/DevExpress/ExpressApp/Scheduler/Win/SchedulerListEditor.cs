// Stand-in for the framework: the list editor that shows a list view's events in the scheduler, beside its
// date navigator, with the resources of the resource type; the scheduler's Windows module that brings it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;

namespace DevExpress.ExpressApp.Scheduler.Win
{
    public sealed class SchedulerWindowsFormsModule : ModuleBase
    {
        internal override IEnumerable<Type> ListEditorTypes => new[] { typeof(SchedulerListEditor) };

        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelListView, IModelListViewScheduler>();
        }
    }

    [ListEditor(typeof(IEvent), true)]
    public class SchedulerListEditor : SchedulerListEditorBase
    {
        XPCollection resources;

        public SchedulerListEditor(IModelListView model) : base(model) { }

        public SchedulerControl SchedulerControl { get; private set; }
        public SchedulerStorage StorageBase => SchedulerControl?.Storage;
        public DateNavigator DateNavigator { get; private set; }
        public object ResourcesDataSource => resources;
        public SchedulerOptionsCustomization OptionsCustomization => SchedulerControl.OptionsCustomization;
        public event EventHandler<ResourceDataSourceCreatedEventArgs> ResourceDataSourceCreated;

        /// <summary>The scheduler with the navigator at its left, loaded with the view's events and the resources.</summary>
        internal override object CreateControls()
        {
            if (Control != null) return Control;
            SchedulerControl = new SchedulerControl { Dock = DockStyle.Fill };
            DateNavigator = new DateNavigator(SchedulerControl) { Dock = DockStyle.Left };
            var panel = new Panel();
            panel.Controls.Add(SchedulerControl);
            panel.Controls.Add(DateNavigator);
            Control = panel;
            SchedulerControl.SelectionChanged += (s, e) => View.SetSelection(SchedulerControl.SelectedAppointments.Select(a => a.Row).ToList());
            SchedulerControl.AppointmentEditing += (s, e) => { View.SetSelection(new[] { e.Appointment.Row }); OnProcessSelectedItem(); };
            var resourceType = GetResourceType();
            if (resourceType != null)
            {
                resources = new XPCollection(((XPObjectSpace)View.ObjectSpace).Session, resourceType);
                resources.Invalidated += (s, e) => Load();
                View.ObjectSpace.Reloaded += (s, e) => resources.Reload();
                ResourceDataSourceCreated?.Invoke(this, new ResourceDataSourceCreatedEventArgs(resources));
            }
            View.CollectionSource.CollectionChanged += (s, e) => Load();
            Load();
            return Control;
        }

        /// <summary>A new event takes the selected interval (whole days outside the day views) and the selected resource.</summary>
        internal override void OnNewObjectCreated(object obj)
        {
            var interval = SchedulerControl?.SelectedInterval;
            if (!(obj is IEvent e) || interval == null || interval.Duration <= TimeSpan.Zero) return;
            e.StartOn = interval.Start;
            e.EndOn = interval.End;
            e.AllDay = !(SchedulerControl.ActiveView is DayView);
            var resource = SchedulerControl.SelectedResource;
            if (resource?.Id != null)
                e.ResourceId = new XElement("ResourceIds", new XElement("ResourceId", new XAttribute("Type", resource.Id.GetType().FullName), new XAttribute("Value", resource.Id))).ToString();
        }

        void Load()
        {
            // A resource class that is not an IResource gives its key and display text.
            var resourceList = resources?.Cast<object>().Select(r => new Resource
            {
                Id = (r as IResource)?.Id ?? View.ObjectSpace.GetKeyValue(r),
                Caption = (r as IResource)?.Caption ?? DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(r),
                Row = r
            }).ToList() ?? new List<Resource>();
            var appointments = View.CollectionSource.Collection.OfType<IEvent>().Select(e =>
            {
                var appointment = new Appointment { Id = e.AppointmentId, Start = e.StartOn, End = e.EndOn, Subject = e.Subject, Row = e };
                if (!string.IsNullOrEmpty(e.ResourceId))
                    foreach (var value in XElement.Parse(e.ResourceId).Elements().Select(x => (string)x.Attribute("Value")))
                        appointment.ResourceIds.Add(resourceList.FirstOrDefault(r => Convert.ToString(r.Id) == value)?.Id ?? value);
                return appointment;
            });
            // The events are copied into plain appointments and loaded at once; the XtraScheduler
            // storage binds its appointments and resources to their data sources through mappings.
            SchedulerControl.Storage.Load(appointments.ToList(), resourceList);
        }
    }
}
