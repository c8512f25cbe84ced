// Stand-in for the framework: the scheduler shown as a plain grid. Its rows are the time slots of the
// visible days (whole days outside the day views), its columns the visible resources when grouped
// (one column otherwise), and each cell lists the appointments in that slot. Selecting cells selects
// an interval, a resource and the appointments in them; a double click edits the appointment, or asks
// for the in-place editor on an empty slot; the right button shows the context menu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraScheduler
{
    public class SchedulerControl : UserControl
    {
        readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable,
            SelectionMode = DataGridViewSelectionMode.CellSelect
        };
        readonly Label period = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        readonly List<TimeInterval> slots = new List<TimeInterval>();
        readonly List<Resource> groups = new List<Resource>();
        SchedulerViewBase activeView;
        SchedulerGroupType groupType;
        int updating;

        public SchedulerControl()
        {
            Storage.Changed += (s, e) => Rebuild();
            Storage.VisibilityChanged += (s, e) => Rebuild();
            foreach (var view in new SchedulerViewBase[] { DayView, WorkWeekView, WeekView, MonthView }) view.Control = this;
            activeView = DayView;
            DayView.GotoTimeInterval(new TimeInterval(DateTime.Today, DateTime.Today));
            Controls.Add(grid);
            Controls.Add(period);
            grid.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            grid.KeyDown += (s, e) => OnKeyDown(e);
            grid.KeyPress += (s, e) => { if (!char.IsControl(e.KeyChar)) RequestInplaceEditor(); };
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex > 0) { if (SelectedAppointments.Count > 0) EditAppointment(SelectedAppointments[0]); else RequestInplaceEditor(); } };
            grid.CellMouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ShowMenu(grid.PointToClient(Cursor.Position)); };
        }

        public SchedulerStorage Storage { get; } = new SchedulerStorage();
        public DayView DayView { get; } = new DayView();
        public WorkWeekView WorkWeekView { get; } = new WorkWeekView();
        public WeekView WeekView { get; } = new WeekView();
        public MonthView MonthView { get; } = new MonthView();
        public SchedulerViewBase ActiveView => activeView;
        public ResourceNavigator ResourceNavigator { get; } = new ResourceNavigator();
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public SchedulerOptionsBehavior OptionsBehavior { get; } = new SchedulerOptionsBehavior();

        public event AppointmentOperationEventHandler AllowAppointmentEdit;
        public event AppointmentOperationEventHandler AllowInplaceEditor;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        internal event EventHandler SelectionChanged;
        /// <summary>Raised when an appointment is to be edited and editing it is allowed.</summary>
        internal event EventHandler<AppointmentOperationEventArgs> AppointmentEditing;

        public SchedulerViewType ActiveViewType
        {
            get => activeView.Type;
            set
            {
                // Any other value of the view type falls back to the day view in this stub, unlike
                // the real control, which has further views.
                var view = value == SchedulerViewType.Week ? WeekView : value == SchedulerViewType.WorkWeek ? WorkWeekView
                    : value == SchedulerViewType.Month ? (SchedulerViewBase)MonthView : DayView;
                if (view == activeView) return;
                var start = activeView.Intervals.Start;
                activeView = view;
                view.GotoTimeInterval(new TimeInterval(start, start));
            }
        }

        public SchedulerGroupType GroupType
        {
            get => groupType;
            set { groupType = value; Rebuild(); }
        }

        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (--updating == 0) Rebuild(); }

        internal void OnVisibleIntervalsChanged() => Rebuild();

        /// <summary>The appointments in the selected cells.</summary>
        public List<Appointment> SelectedAppointments =>
            grid.SelectedCells.Cast<DataGridViewCell>().Where(c => c.ColumnIndex > 0).SelectMany(c => AppointmentsIn(slots[c.RowIndex], groups[c.ColumnIndex - 1])).Distinct().ToList();

        /// <summary>From the first selected slot's start to the last one's end.</summary>
        public TimeInterval SelectedInterval
        {
            get
            {
                var rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).ToList();
                return rows.Count == 0 ? new TimeInterval(DateTime.MinValue, DateTime.MinValue) : new TimeInterval(slots[rows.Min()].Start, slots[rows.Max()].End);
            }
        }

        public Resource SelectedResource => grid.CurrentCell == null || grid.CurrentCell.ColumnIndex < 1 ? null : groups[grid.CurrentCell.ColumnIndex - 1];

        IEnumerable<Appointment> AppointmentsIn(TimeInterval slot, Resource resource) =>
            Storage.Appointments.Items.Where(a => new TimeInterval(a.Start, a.End).IntersectsWith(slot)
                && (resource == null ? a.ResourceIds.Count == 0 || a.ResourceIds.Any(id => Storage.Resources.GetResourceById(id)?.Visible != false)
                    : a.ResourceIds.Any(id => Equals(id, resource.Id))));

        /// <summary>Shows the slots and appointments again.</summary>
        void Rebuild()
        {
            if (updating > 0) return;
            slots.Clear();
            foreach (var day in activeView.Intervals)
            {
                if (activeView is DayView dayView)
                {
                    var step = dayView.TimeScale > TimeSpan.Zero ? dayView.TimeScale : TimeSpan.FromMinutes(30);
                    for (var t = dayView.VisibleTime.Start; t < dayView.VisibleTime.End; t += step)
                        slots.Add(new TimeInterval(day.Start + t, day.Start + t + step));
                }
                else slots.Add(new TimeInterval(day.Start, day.End));
            }
            groups.Clear();
            // Any grouping other than None gives one column per visible resource, so grouping by
            // date looks the same as grouping by resource here, unlike the real scheduler.
            if (groupType != SchedulerGroupType.None) groups.AddRange(Storage.Resources.Items.Where(r => r.Visible));
            if (groups.Count == 0) groups.Add(null);
            period.Text = activeView.Intervals.Count == 0 ? "" : activeView.Intervals.Start.ToShortDateString() + " - " + activeView.Intervals.End.AddDays(-1).ToShortDateString();
            grid.Rows.Clear();
            grid.Columns.Clear();
            grid.Columns.Add("Time", "");
            foreach (var resource in groups) grid.Columns.Add("", resource?.Caption ?? "");
            foreach (var slot in slots)
                grid.Rows.Add(new object[] { activeView is DayView ? slot.Start.ToString("g") : slot.Start.ToShortDateString() }
                    .Concat(groups.Select(r => (object)string.Join("; ", AppointmentsIn(slot, r).Select(a => a.Subject)))).ToArray());
        }

        /// <summary>Edits an appointment if the options (or, when custom, the handlers) allow it.</summary>
        void EditAppointment(Appointment appointment)
        {
            // Any value but None allows editing, Recurring and NonRecurring included, without
            // checking whether the appointment recurs, unlike the real scheduler.
            var args = new AppointmentOperationEventArgs(appointment) { Allow = OptionsCustomization.AllowAppointmentEdit != UsedAppointmentType.None };
            if (OptionsCustomization.AllowAppointmentEdit == UsedAppointmentType.Custom) AllowAppointmentEdit?.Invoke(this, args);
            if (args.Allow) AppointmentEditing?.Invoke(this, args);
        }

        /// <summary>Asks the handlers whether the slot's appointment (none on an empty slot) may be edited in place; this plain grid has no in-place editor.</summary>
        void RequestInplaceEditor()
        {
            // Unlike the edit check above and the real scheduler, which raise the handlers only
            // for Custom, this raises AllowInplaceEditor for any value but None.
            if (OptionsCustomization.AllowInplaceEditor == UsedAppointmentType.None) return;
            AllowInplaceEditor?.Invoke(this, new AppointmentOperationEventArgs(SelectedAppointments.FirstOrDefault()));
        }

        void ShowMenu(System.Drawing.Point location)
        {
            var menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Go to Today", (s, e) => activeView.GotoTimeInterval(new TimeInterval(DateTime.Today, DateTime.Today))));
            foreach (SchedulerViewType type in new[] { SchedulerViewType.Day, SchedulerViewType.WorkWeek, SchedulerViewType.Week, SchedulerViewType.Month })
                menu.Items.Add(new DXMenuItem(type + " View", (s, e) => ActiveViewType = type));
            PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu));
            var strip = new ContextMenuStrip();
            AddItems(menu.Items, strip.Items);
            strip.Show(grid, location);
        }

        static void AddItems(IEnumerable<DXMenuItem> items, ToolStripItemCollection target)
        {
            foreach (var item in items)
            {
                var menuItem = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                if (item is DXSubMenuItem sub) AddItems(sub.Items, menuItem.DropDownItems);
                else menuItem.Click += (s, e) => item.OnClick();
                target.Add(menuItem);
            }
        }
    }
}
