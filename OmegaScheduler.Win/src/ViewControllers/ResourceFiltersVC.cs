/*
 * Puts a panel in place of the scheduler's date navigator in root list views. The panel holds the
 * navigator, week-stepping buttons, a splitter and a checked list of resources, and replaces the
 * scheduler's own resource navigator. It also stores the user's resource selection and calendar
 * settings in the view model. OnViewControlsCreated builds the panel and wires the handlers, then
 * applies the stored view type, time scale and grouping and moves the view to today.
 * SavePreferences writes the checked resource ids, and SetCheckedPreferences reads them back and
 * reapplies the check states. OnDeactivated detaches the list, editor, view and ObjectSpace
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using OmegaScheduler.Interfaces;
using OmegaScheduler.Win.CustomControls;
using ListView = DevExpress.ExpressApp.ListView;
using PanelControl = DevExpress.XtraEditors.PanelControl;
using SplitterControl = DevExpress.XtraEditors.SplitterControl;

namespace OmegaScheduler.Win.ViewControllers {
    /// <summary>
    /// This ViewController adds a resource list with a context Menu next to
    /// the Calendars that allows the user to select resources.  It keeps
    /// the checked resources as a comma separated string of resource ids
    /// in the view model's ResourceString.  It also keeps the
    /// active view type, the time scale and the grouping in the view model,
    /// so the user can switch between different Calendars within
    /// your Application, maintain that state, and have it reload.
    /// The settings are saved whenever an item is checked, the view
    /// closes or the ObjectSpace is refreshed.
    /// </summary>
    public class ResourceFiltersVC : ViewController {
        /// <summary>
        /// This is the list of resources shown beside the calendar.
        /// </summary>
        private ResourcesCheckedListBoxControl checkedlistcontrol;
        /// <summary>
        /// Set only when the list view's editor is a SchedulerListEditor; the week buttons read the
        /// scheduler through it, and it is cleared in OnDeactivated.
        /// </summary>
        private SchedulerListEditor editor;
        private IContainer components;
        public ResourceFiltersVC() {
            this.InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // For any other editor nothing below runs, so no panel, handlers or stored settings
            // are applied.
            if (((ListView) View).Editor is SchedulerListEditor) {
                this.editor = (SchedulerListEditor) ((ListView) View).Editor;
                // When the resource source already exists it is sorted now; otherwise the
                // ResourceDataSourceCreated handler sorts it once it is built.
                if (editor.ResourcesDataSource != null) {
                    this.SortResourcesDataSource(editor.ResourcesDataSource);
                }

                editor.ResourceDataSourceCreated += editor_ResourceDataSourceCreated;
                Control dnav = editor.DateNavigator as Control;
                DockStyle oldDockStyle = dnav.Dock;
                Control prevParent = dnav.Parent;
                // The new panel takes the navigator's dock style and width so that it fills the
                // spot the navigator had.
                var newParent = new PanelControl { Dock = oldDockStyle, Width = dnav.Width };

                this.checkedlistcontrol = new ResourcesCheckedListBoxControl{ Height = 100};
                var selectAll = new MenuItem {Text = @"Select All"};
                selectAll.Click += this.selectAll_Click;
                var deselectAll = new MenuItem {Text = @"Deselect All"};
                deselectAll.Click += this.deselectAll_Click;
                // The context menu gives two entries that check or uncheck every resource in the
                // list at once.
                checkedlistcontrol.ContextMenu = new ContextMenu {MenuItems = {selectAll, deselectAll}};

                // Tell the Scheduling controls; don't show their ResourceNavigator.
                this.editor.SchedulerControl.ResourceNavigator.Visibility = ResourceNavigatorVisibility.Never;
                // Linking the list to the scheduler control is what fills it with the scheduler's
                // resources.
                this.checkedlistcontrol.SchedulerControl = this.editor.SchedulerControl;

                // Dock them
                dnav.SuspendLayout();
                prevParent.SuspendLayout();
                newParent.SuspendLayout();
                this.checkedlistcontrol.SuspendLayout();
                // SortOrder None keeps the items in data source order, which
                // SortResourcesDataSource sets to SortOrder and then Caption.
                this.checkedlistcontrol.SortOrder = SortOrder.None;
                // Any reload of the items reapplies the stored check states through
                // SetCheckedPreferences.
                this.checkedlistcontrol.Items.ListChanged += this.Items_ListChanged;
                this.checkedlistcontrol.ItemCheck += this.checkedlistcontrol_ItemCheck;
                this.checkedlistcontrol.Dock = DockStyle.Top;
                this.checkedlistcontrol.CheckOnClick = true;
                var changeWeek = new ChangeWeekControl {Dock = DockStyle.Top};
                changeWeek.btnNextWeek.Click += this.btnNextWeek_Click;
                changeWeek.btnPreviousWeek.Click += this.btnPreviousWeek_Click;
                // WinForms docks controls in reverse order of the collection, so the resource
                // list, added last, ends up at the top, followed by the splitter, the week buttons
                // and then the navigator.
                newParent.Controls.Add(dnav);
                newParent.Controls.Add(changeWeek);
                newParent.Controls.Add(new SplitterControl { Dock = DockStyle.Top });
                newParent.Controls.Add(this.checkedlistcontrol);

                // Adding the panel to the navigator's old parent completes the move: the navigator
                // now belongs to the panel, and the panel sits where the navigator was.
                prevParent.Controls.Add(newParent);
                dnav.ResumeLayout();
                prevParent.ResumeLayout();
                newParent.ResumeLayout();
                this.checkedlistcontrol.ResumeLayout();
                (this.editor.Control as Control).ResumeLayout();

                TimeSpan timeScale = (View.Model as IModelCalendarSettings).TimeScale;

                // A zero time scale stands for an unset model value and falls back to 30 minutes.
                if (timeScale == TimeSpan.Zero) {
                    timeScale = new TimeSpan(0, 30, 0);
                }

                // The stored view type, time scale and grouping are applied before the view is
                // moved to a date, so the check below sees the restored view.
                this.editor.SchedulerControl.ActiveViewType = (View.Model as IModelCalendarSettings).ActiveViewType;
                this.editor.SchedulerControl.DayView.TimeScale = timeScale;
                this.editor.SchedulerControl.WorkWeekView.TimeScale = timeScale;
                this.editor.SchedulerControl.GroupType = (View.Model as IModelCalendarSettings).GroupType;

                // These two hooks save the settings when the view closes and when the ObjectSpace
                // is refreshed.
                View.Closing += View_Closing;
                View.ObjectSpace.Refreshing += ObjectSpace_Refreshing;

                DateTime dateTimeTo = DateTime.Today;
                // && binds tighter than ||, so this holds for any WeekView, or for a DayView that
                // spans more than one day.
                if (this.editor.SchedulerControl.ActiveView is WeekView ||
                    this.editor.SchedulerControl.ActiveView is DayView && (this.editor.SchedulerControl.ActiveView.ViewInfo.VisibleIntervals.End.Subtract(this.editor.SchedulerControl.ActiveView.ViewInfo.VisibleIntervals.Start).TotalDays) > 1) {
                    // Returning here skips GotoTimeInterval, so a view with more than seven
                    // intervals keeps the dates it already shows.
                    if (this.editor.SchedulerControl.ActiveView.ViewInfo.VisibleIntervals.Count > 7) { // we don't want to mess with Month Views, etc.
                        return;
                    }
                    DayOfWeek dayOfWeek = this.editor.SchedulerControl.ActiveView.ViewInfo.VisibleIntervals.Start.DayOfWeek;
                    // Steps back to the weekday the view starts on. For example, if today is
                    // Thursday (4) and the view starts on Monday (1), (4 - 1 + 7) % 7 = 3, so the
                    // target is three days earlier, on Monday. DateTime.Now keeps the current time
                    // of day.
                    dateTimeTo = DateTime.Now.AddDays((((int)DateTime.Today.DayOfWeek - (int)dayOfWeek + 7) % 7) * -1);
                }
                this.editor.SchedulerControl.ActiveView.GotoTimeInterval(new TimeInterval(dateTimeTo,dateTimeTo));
            }
        }

        private void deselectAll_Click(object sender, EventArgs e) {
            this.checkedlistcontrol.UnCheckAll();
        }

        private void selectAll_Click(object sender, EventArgs e) {
            this.checkedlistcontrol.CheckAll();
        }

        
        /// <summary>
        /// Each visible interval moves back seven days. Duration is assigned again after Start
        /// moves so that each interval keeps its original length.
        /// </summary>
        private void btnPreviousWeek_Click(object sender, EventArgs e) {
            TimeIntervalCollection timeToMove = this.editor.SchedulerControl.ActiveView.GetVisibleIntervals();
            TimeIntervalCollection timesToSet = new DayIntervalCollection();

            foreach (TimeInterval time in timeToMove) {
                TimeInterval i = new TimeInterval(time.Start, time.End);
                i.Start = i.Start.AddDays(-7);
                i.Duration = time.Duration;
                timesToSet.Add(i);
            }
            this.editor.SchedulerControl.ActiveView.SetVisibleIntervals(timesToSet);
        }

        private void btnNextWeek_Click(object sender, EventArgs e) {
            TimeIntervalCollection timeToMove = this.editor.SchedulerControl.ActiveView.GetVisibleIntervals();
            TimeIntervalCollection timesToSet = new DayIntervalCollection();

            // Only the Day view is shifted interval by interval.
            if (this.editor.SchedulerControl.ActiveViewType == SchedulerViewType.Day) {
                foreach (TimeInterval time in timeToMove) {
                    TimeInterval i = new TimeInterval(time.Start, time.End);
                    i.Start = i.Start.AddDays(7);
                    i.Duration = time.Duration;
                    timesToSet.Add(i);
                }
            }
            else {
                // Other views get one interval covering the whole visible range, moved seven days:
                // for example, a range from the 1st to the 8th becomes the 15th... that is, the
                // 8th to the 15th.
                timesToSet.Add(new TimeInterval(timeToMove.Start.AddDays(7),timeToMove.End.AddDays(7)));
            }
            this.editor.SchedulerControl.ActiveView.SetVisibleIntervals(timesToSet);
        }

        private void editor_ResourceDataSourceCreated(object sender, ResourceDataSourceCreatedEventArgs e) {
            this.SortResourcesDataSource(e.DataSource);
        }

        /// <summary>
        /// Only an XPCollection source is sorted, by SortOrder and then Caption, and filtered by
        /// the model's ResourceCriteria; any other source is left unchanged.
        /// </summary>
        protected void SortResourcesDataSource(object resourcesDataSource) {
            XPCollection col = resourcesDataSource as XPCollection;
            if (col != null) {
                col.Sorting.Add(new SortProperty("SortOrder", DevExpress.Xpo.DB.SortingDirection.Ascending));
                col.Sorting.Add(new SortProperty("Caption", DevExpress.Xpo.DB.SortingDirection.Ascending));
                col.CriteriaString = (View.Model as IModelCalendarSettings).ResourceCriteria;
            }
        }

        /// <summary>
        /// Every time items are changed (like when reloading the collection from the datasource)
        /// set the checked state accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Items_ListChanged(object sender, ListChangedEventArgs e) {
            this.SetCheckedPreferences();
        }

        /// <summary>
        /// Checks the items whose resource ids are stored in the model and unchecks the others.
        /// </summary>
        private void SetCheckedPreferences() {
            // When no ids are stored, the check states are left exactly as they are.
            if (View == null || string.IsNullOrEmpty((View.Model as IModelCalendarSettings).ResourceString)) {
                return;
            }
            string preferences = (View.Model as IModelCalendarSettings).ResourceString;
            // The stored string ends with a comma, so "a,b," splits into "a", "b" and a final
            // empty entry.
            string[] guids = preferences.Split(',');
            List<string> guidList = new List<string>(guids);

            for (int i = 0; i < this.checkedlistcontrol.Items.Count; i++) {
                // Only items whose Value has the exact type ResourceCheckedListBoxItem are
                // changed; every other item keeps its state.
                if (this.checkedlistcontrol.Items[i] != null && this.checkedlistcontrol.Items[i].Value.GetType() == typeof(ResourceCheckedListBoxItem)) {
                    ResourceCheckedListBoxItem item = this.checkedlistcontrol.Items[i].Value as ResourceCheckedListBoxItem;
                    if (guidList.Contains(item.Resource.Id.ToString())) {
                        this.checkedlistcontrol.Items[i].CheckState = CheckState.Checked;
                    }
                    else {
                        this.checkedlistcontrol.Items[i].CheckState = CheckState.Unchecked;
                    }
                }
            }
        }

        /// <summary>
        /// When the window closes, save to the model.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_Closing(object sender, EventArgs e) {
            // When a selection is stored, it is reapplied before saving, so closing writes the
            // same resource ids again along with the current view type, grouping and time scale.
            this.SetCheckedPreferences();
            this.SavePreferences();
        }


        /// <summary>
        /// When the ObjectSpace is refreshed, reapply the stored check state
        /// and save the preferences.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectSpace_Refreshing(object sender, CancelEventArgs e) {
            this.SetCheckedPreferences();
            this.SavePreferences();
        }

        /// <summary>
        /// This method saves the checked resources and the view settings in the model.
        /// </summary>
        private void SavePreferences() {
            if (!(((ListView) View).Editor is SchedulerListEditor)) {
                return;
            }

            string visibleResources = "";
            // Items without a value or a resource are skipped, so only real resource ids are
            // written.
            foreach (CheckedListBoxItem item in this.checkedlistcontrol.CheckedItems) {
                if (item.Value != null && item.Value is ResourceCheckedListBoxItem && (item.Value as ResourceCheckedListBoxItem).Resource != null) {
                    visibleResources += string.Format("{0},", (item.Value as ResourceCheckedListBoxItem).Resource.Id);
                }
            }

            (View.Model as IModelCalendarSettings).ResourceString = visibleResources;

            // The time scale is saved only while a DayView is active; in other views the model
            // keeps its previous value.
            if (((ListView) View).Editor is SchedulerListEditor && (((ListView) View).Editor as SchedulerListEditor).SchedulerControl.ActiveView is DayView) {
                (View.Model as IModelCalendarSettings).TimeScale = ((((ListView) View).Editor as SchedulerListEditor).SchedulerControl.ActiveView as DayView).TimeScale;
            }
            (View.Model as IModelCalendarSettings).ActiveViewType = (((ListView) View).Editor as SchedulerListEditor).SchedulerControl.ActiveViewType;
            (View.Model as IModelCalendarSettings).GroupType = (((ListView) View).Editor as SchedulerListEditor).SchedulerControl.GroupType;
            View.SaveModel();
        }

        /// <summary>
        /// When an item is checked or unchecked, save the preferences and reapply them.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkedlistcontrol_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            // ItemCheck fires after the state has changed, so the save captures the new selection
            // before it is read back and applied to the list.
            this.SavePreferences();
            this.SetCheckedPreferences();
        }

        /// <summary>
        /// Detaches the handlers attached in OnViewControlsCreated and drops the references to the
        /// editor and the list.
        /// </summary>
        protected override void OnDeactivated() {
            if (this.editor != null) {
                this.editor.ResourceDataSourceCreated -= editor_ResourceDataSourceCreated;
            }
            this.editor = null;

            if (this.checkedlistcontrol != null) {
                this.checkedlistcontrol.ItemCheck -= this.checkedlistcontrol_ItemCheck;
                this.checkedlistcontrol.Items.ListChanged -= this.Items_ListChanged;
            }
            this.checkedlistcontrol = null;

            View.Closing -= View_Closing;
            View.ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            base.OnDeactivated();
        }

        #region Component Designer generated code
        protected override void Dispose (bool disposing)
		{ if (disposing && components != null) { components.Dispose(); } base.Dispose(disposing); }
		/// <summary>
		/// Limits this controller to root list views.
		/// </summary>
		private void InitializeComponent() {
		    this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
		    this.TargetViewType = ViewType.ListView;
		}
		#endregion
    }
}
