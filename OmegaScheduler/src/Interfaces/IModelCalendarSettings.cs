/*
 * Adds calendar settings to the application model; OmegaSchedulerModule extends every list view
 * node with this interface, giving each list view a scheduler view type, grouping, time scale,
 * resource string and resource filter.
 */
using System;
using DevExpress.ExpressApp.Editors;
using System.Drawing.Design;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.XtraScheduler;

namespace OmegaScheduler.Interfaces {
    public interface IModelCalendarSettings : IModelNode {
        [Category("CalendarSettings"), DefaultValue(SchedulerViewType.Day)]
        SchedulerViewType ActiveViewType { get; set; }

        [Category("CalendarSettings")]        
        string ResourceString { get; set; }

        [Category("CalendarSettings")]
        TimeSpan TimeScale { get; set; }

        [Category("CalendarSettings"), DefaultValue(SchedulerGroupType.Date)]
        SchedulerGroupType GroupType { get; set; }

        /// <summary>
        /// The filter is composed in the model editor against the type info reached through
        /// ResourceClass.
        /// </summary>
        [Category("CalendarSettings")]
        [CriteriaOptions("ResourceClass.TypeInfo")]
        [Editor("DevExpress.ExpressApp.Win.Core.ModelEditor.CriteriaModelEditorControl, DevExpress.ExpressApp.Win.v15.2, Version=15.2.10.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(UITypeEditor))]
        string ResourceCriteria { get; set; }
    }
}
