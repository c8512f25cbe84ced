/*
 * Applies shared scheduler settings to list views shown in the scheduler list editor and lets the
 * user choose how the scheduler groups its columns. Static properties hold the settings for all
 * instances; OnViewControlsCreated copies them onto the scheduler control, but only when both the
 * start and end times have been set. Grouping is picked either through the Group By single-choice
 * action or through a submenu added to the scheduler's popup menu, and both routes pass the same
 * string code to SetGroupType. The control reference is held from controls creation until
 * deactivation, when the popup handler is removed.
 */
using System;
using System.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;
using MilaRix;
using MilaRix.Utils;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace OmegaScheduler.Win.ViewControllers
{
    ///<summary>
    /// Represents a View Controller which allows you to configure a conditional appearance rule.
    /// 
    /// <para>For a description of available ViewController's properties, refer to the following help topic: <see href="DevExpress.ExpressApp.ViewController2.Properties.htm">ViewController Properties</see>.</para>
    ///</summary>
    public partial class GeneralSchedulerSettingsVC : ViewController
    {
        /// <summary>
        /// Scheduler control of the current view, set only when the view uses the scheduler list
        /// editor and cleared on deactivation; SetGroupType uses it, so grouping works only while
        /// it is set.
        /// </summary>
        DevExpress.XtraScheduler.SchedulerControl control;
        public GeneralSchedulerSettingsVC()
        {
            InitializeComponent();
            RegisterActions(components);
            // Limits activation to list views.
            TargetViewType = ViewType.ListView;
        }
        
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            ListView view = base.View as ListView;
            if (view != null)
            {
                SchedulerListEditor editor = view.Editor as SchedulerListEditor;
                if (editor != null && editor.SchedulerControl != null)
                {
                    //editor is DevExpress.ExpressApp.Scheduler.Win.SchedulerListEditor
                    control = editor.SchedulerControl;
                    // The action's active state is keyed by this controller's Name, so it is shown
                    // only for list views that have a scheduler control.
                    actionGroupType.Active[this.Name]=true;
                    control.PopupMenuShowing += new PopupMenuShowingEventHandler(control_PopupMenuShowing);
                    // DateTime.MinValue marks an unset time: if either time is unset, nothing in
                    // this block is applied, including the week, animation, top row and time zone
                    // options, and the control keeps its own values.
                    if (SchedulerStartTime != DateTime.MinValue && SchedulerEndTime != DateTime.MinValue)
                    {
                        // Only the time of day is used, so a start of 07:30 on any date gives a
                        // visible range starting at 07:30:00.
                        control.DayView.VisibleTime.Start = new TimeSpan(SchedulerStartTime.TimeOfDay.Ticks);
                        control.DayView.VisibleTime.End = new TimeSpan(SchedulerEndTime.TimeOfDay.Ticks);
                        control.WorkWeekView.VisibleTime.Start = new TimeSpan(SchedulerStartTime.TimeOfDay.Ticks);
                        control.WorkWeekView.VisibleTime.End = new TimeSpan(SchedulerEndTime.TimeOfDay.Ticks);
                        control.WorkWeekView.ShowFullWeek = ShowFullWeekInWeekView;
                        control.OptionsView.FirstDayOfWeek = FirstDayOfWeek;
                        // Animation is turned off when AppHelper reports that basic visual styles
                        // are in use.
                        control.OptionsView.EnableAnimation = !AppHelper.UseBasicVisualStyles;

                        // The day and work week views open scrolled so that 08:00 is the top row,
                        // whatever start time is configured.
                        control.DayView.TopRowTime = TimeSpan.FromHours(8);
                        control.WorkWeekView.TopRowTime = TimeSpan.FromHours(8);
                        // Both the client and the storage are given the UTC zone's StandardName,
                        // so appointment times are shown without any zone shift.
                        control.OptionsBehavior.ClientTimeZoneId = TimeZoneInfo.Utc.StandardName;
                        control.Storage.TimeZoneId = TimeZoneInfo.Utc.StandardName;
                    }
                }
                else
                {
                    actionGroupType.Active[this.Name] = false;
                }
            }
        }

        /// <summary>
        /// The handler is removed before the reference is cleared, so a later activation starts
        /// from a control without this subscription.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (control != null)
            {
                control.PopupMenuShowing -= new PopupMenuShowingEventHandler(control_PopupMenuShowing);
            }
            control = null;
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();

        }

        #region SchedulerStartTime
        /// <summary>
        /// MinValue means the start time is not configured; see the check in OnViewControlsCreated.
        /// </summary>
        private static DateTime schedulerStartTime = DateTime.MinValue;

        /// <summary>
        /// These static settings are shared by every instance and read each time view controls are
        /// created, so a change affects views whose controls are created afterwards, not ones
        /// already shown.
        /// </summary>
        public static DateTime SchedulerStartTime
        {
            get { return GeneralSchedulerSettingsVC.schedulerStartTime; }
            set { GeneralSchedulerSettingsVC.schedulerStartTime = value; }
        }
        #endregion

        #region SchedulerEndTime
        private static DateTime schedulerEndTime = DateTime.MinValue;
        public static DateTime SchedulerEndTime
        {
            get { return GeneralSchedulerSettingsVC.schedulerEndTime; }
            set { GeneralSchedulerSettingsVC.schedulerEndTime = value; }
        }
        #endregion

        #region FirstDayOfWeek
        /// <summary>
        /// Until assigned, this holds the enum's default value.
        /// </summary>
        private static DevExpress.XtraScheduler.FirstDayOfWeek firstDayOfWeek;

        public static DevExpress.XtraScheduler.FirstDayOfWeek FirstDayOfWeek
        {
            get { return GeneralSchedulerSettingsVC.firstDayOfWeek; }
            set { GeneralSchedulerSettingsVC.firstDayOfWeek = value; }
        }
        #endregion

        #region ShowFullWeekInWeekView
        private static bool showFullWeekInWeekView;

        public static bool ShowFullWeekInWeekView
        {
            get { return GeneralSchedulerSettingsVC.showFullWeekInWeekView; }
            set { GeneralSchedulerSettingsVC.showFullWeekInWeekView = value; }
        }
        #endregion

        #region TimeZoneID
        private static string timeZoneID;

        public static string TimeZoneID
        {
            get { return GeneralSchedulerSettingsVC.timeZoneID; }
            set { GeneralSchedulerSettingsVC.timeZoneID = value; }
        }
        #endregion






        /// <summary>
        /// A new Group By submenu is built each time the popup opens, with the same captions and
        /// codes as the action's three items.
        /// </summary>
        private void control_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            DXSubMenuItem menuItems=new DXSubMenuItem(actionGroupType.Caption);
            menuItems.Image = ImageHelper.GetImageFromName("GroupType");
            DXMenuItem none = new DXMenuItem("None", new EventHandler(groupClick));
            none.Tag="NONE";
            DXMenuItem resource = new DXMenuItem("Resource", new EventHandler(groupClick));
            resource.Tag="RESOURCE";
            DXMenuItem date = new DXMenuItem("Date", new EventHandler(groupClick));
            date.Tag="DATE";
            menuItems.Items.Add(none);
            menuItems.Items.Add(resource);
            menuItems.Items.Add(date);
            // The submenu goes in as the fifth item when the menu has more than four entries, and
            // otherwise at the end; for example, a menu of 3 items receives it at index 3.
            if (e.Menu.Items.Count > 4)
                e.Menu.Items.Insert(4, menuItems);
            else
                e.Menu.Items.Insert(e.Menu.Items.Count, menuItems);
        }

        /// <summary>
        /// The menu item's Tag holds the code set when the submenu was built.
        /// </summary>
        void groupClick(object sender, EventArgs e)
        {
            SetGroupType((sender as DXMenuItem).Tag.ToString());
        }
        private void actionGroupType_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
                SetGroupType(e.SelectedChoiceActionItem.Data.ToString());
        }

        /// <summary>
        /// Maps the codes NONE, RESOURCE and DATE to the control's group type; any other string
        /// leaves the grouping unchanged.
        /// </summary>
        void SetGroupType(string groupType)
        {
            if (groupType == "NONE")
            {
                control.GroupType = SchedulerGroupType.None;
            }
            else if (groupType == "RESOURCE")
            {
                control.GroupType = SchedulerGroupType.Resource;
            }
            else if (groupType == "DATE")
            {
                control.GroupType = SchedulerGroupType.Date;
            }
        }
    }
}
