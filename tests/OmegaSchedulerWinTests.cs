/*
 * Drives the WinForms scheduler editor the way a user would, with the editor's control hosted in a
 * visible form. The Calendar fixture seeds Blue and Red rooms (sort order 1 and 2) plus any
 * caller-supplied objects, commits them, and opens a Meeting list view. Its helpers find the
 * single DataGridView inside the SchedulerControl, whose first column holds slot times and whose
 * later columns are headed by resource captions. Key presses and double clicks are simulated by
 * invoking the grid's protected handlers through reflection. Tests then check the resource list,
 * week buttons, grouping, copy and paste, and read-only appointments.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;
using OmegaScheduler.Interfaces;
using OmegaScheduler.Win;
using OmegaScheduler.Win.CustomControls;
using OmegaScheduler.Win.Helpers;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace Tests.Scheduler
{
    /// <summary>
    /// Adds a stored ReadOnly flag; the last test shows that an appointment with it set does not
    /// open.
    /// </summary>
    public class LockedMeeting : Meeting
    {
        public LockedMeeting(Session session) : base(session) { }
        public bool ReadOnly { get => GetPropertyValue<bool>("ReadOnly"); set => SetPropertyValue("ReadOnly", value); }
    }

    /// <summary>A calendar list view of meetings in the Blue and Red rooms, shown in a form as the main window shows it.</summary>
    class Calendar : IDisposable
    {
        public readonly TestApplication App = new TestApplication(new OmegaSchedulerWinModule(), new CalendarModule());
        public Room Blue, Red;
        public ListView View;
        public Window Window;
        public SchedulerListEditor Editor => (SchedulerListEditor)View.Editor;
        /// <summary>
        /// Single throws unless the scheduler control has exactly one DataGridView among its direct
        /// children.
        /// </summary>
        public DataGridView Grid => Editor.SchedulerControl.Controls.OfType<DataGridView>().Single();
        /// <summary>
        /// Hosts the editor's control; disposing the fixture disposes this form and the control
        /// with it.
        /// </summary>
        readonly Form form = new Form();

        /// <summary>
        /// The seed runs in the same object space before the one commit, so seeded objects are
        /// stored together with the two rooms.
        /// </summary>
        public Calendar(Action<IObjectSpace, Calendar> seed = null)
        {
            var os = App.CreateObjectSpace();
            Blue = os.CreateObject<Room>(); Blue.Caption = "Blue"; Blue.SortOrder = 1;
            Red = os.CreateObject<Room>(); Red.Caption = "Red"; Red.SortOrder = 2;
            seed?.Invoke(os, this);
            os.CommitChanges();
            Open<Meeting>();
        }

        /// <summary>
        /// Each call opens a new list view in its own object space, so it sees everything committed
        /// so far, including pastes and saved model settings.
        /// </summary>
        public void Open<T>()
        {
            View = App.CreateListView(App.CreateObjectSpace(), typeof(T), true);
            Window = App.CreateWindow(TemplateContext.View, null, false);
            Window.SetView(View);
            // Controls must exist before Editor.Control is read and placed in the form.
            View.CreateControls();
            var control = (Control)Editor.Control;
            control.Dock = DockStyle.Fill;
            // Clearing first means a reopened calendar replaces the earlier control instead of
            // stacking on it.
            form.Controls.Clear();
            form.Controls.Add(control);
            // Showing the form makes the grid build its columns and rows, which Select and the
            // column checks read.
            form.Show();
        }

        /// <summary>
        /// Adds a 30-minute meeting today at the given hour in the given room, in the caller's
        /// object space, without committing.
        /// </summary>
        public Meeting AddMeeting(IObjectSpace os, string subject, int hour, Room room)
        {
            var meeting = os.CreateObject<Meeting>();
            meeting.Subject = subject;
            meeting.StartOn = DateTime.Today.AddHours(hour);
            meeting.EndOn = meeting.StartOn.AddMinutes(30);
            // GetObject maps the room into os, so this also works for a room loaded in another
            // object space.
            meeting.Resources.Add(os.GetObject(room));
            return meeting;
        }

        /// <summary>Selects the calendar's cell at a time of today, in the column of a resource.</summary>
        public void Select(int hour, Room room)
        {
            // Throws if the resource has no column, for example when it is hidden or the grid is
            // not grouped by resource.
            int column = Grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == room.Caption).Index;
            // The row is matched on its first cell, compared with today at that hour in the "g"
            // date-time format of the current culture, e.g. hour 10 gives today's date with 10:00.
            int row = Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == DateTime.Today.AddHours(hour).ToString("g")).Index;
            Grid.CurrentCell = Grid[column, row];
        }

        /// <summary>
        /// Invoking the base DataGridView method through reflection still runs any override in the
        /// grid's actual class, so the calendar's own key handling is reached.
        /// </summary>
        public void Press(Keys keys) => Invoke("OnKeyDown", new KeyEventArgs(keys));
        public void DoubleClick() => Invoke("OnCellDoubleClick", new DataGridViewCellEventArgs(Grid.CurrentCell.ColumnIndex, Grid.CurrentCell.RowIndex));

        /// <summary>
        /// The overload is picked by the exact argument type, KeyEventArgs or
        /// DataGridViewCellEventArgs.
        /// </summary>
        void Invoke(string method, EventArgs args) =>
            typeof(DataGridView).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(Grid, new object[] { args });

        public void Dispose() => form.Dispose();
    }

    public class OmegaSchedulerWinTests
    {
        /// <summary>
        /// The resource list control must contain exactly one CheckedListBox.
        /// </summary>
        static CheckedListBox Boxes(Calendar calendar) => ResourceSchedulerHelper.GetResourceListControl(calendar.Editor).Controls.OfType<CheckedListBox>().Single();

        // The resource list beside the calendar; a check saves the checked resources and view settings to the model, the
        // week buttons move the calendar by seven days, replacing the view saves its grouping, and a calendar opened again shows the saved resources.
        [Fact]
        public void ResourceFiltersSaveTheCheckedResourcesAndMoveByWeeks()
        {
            using (var calendar = new Calendar())
            {
                var boxes = Boxes(calendar);
                Assert.Equal(new[] { "Blue", "Red" }, boxes.Items.Cast<object>().Select(i => i.ToString()));
                // Unchecking Red (index 1) saves only Blue's Oid, with each id followed by a
                // comma.
                boxes.SetItemChecked(1, false);
                var settings = (IModelCalendarSettings)calendar.View.Model;
                Assert.Equal(calendar.Blue.Oid + ",", settings.ResourceString);
                Assert.False(calendar.Editor.SchedulerControl.Storage.Resources.GetResourceById(calendar.Red.Oid).Visible);
                // The hidden resource loses its column; the first column header is empty.
                Assert.Equal(new[] { "", "Blue" }, calendar.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

                var start = calendar.Editor.SchedulerControl.ActiveView.GetVisibleIntervals().Start;
                // The week control is looked up inside the panels of the editor's control; Single
                // fails if there is none or more than one.
                var weeks = ((Control)calendar.Editor.Control).Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<ChangeWeekControl>()).Single();
                Assert.Equal("Change Week", weeks.panelControl1.Controls.OfType<Label>().Single().Text);
                weeks.btnNextWeek.PerformClick();
                Assert.Equal(start.AddDays(7), calendar.Editor.SchedulerControl.ActiveView.GetVisibleIntervals().Start);
                weeks.btnPreviousWeek.PerformClick();
                Assert.Equal(start, calendar.Editor.SchedulerControl.ActiveView.GetVisibleIntervals().Start);

                // The grouping is changed on the control only; the check below expects it to be
                // saved when the view is replaced.
                calendar.Editor.SchedulerControl.GroupType = SchedulerGroupType.None;
                calendar.Window.SetView(calendar.App.CreateListView(calendar.App.CreateObjectSpace(), typeof(Room), true));
                Assert.Equal(SchedulerGroupType.None, settings.GroupType);
                // Reopening reads the saved resource string back, so Blue comes back checked and
                // Red unchecked.
                calendar.Open<Meeting>();
                Assert.Equal(new[] { true, false }, Enumerable.Range(0, 2).Select(i => Boxes(calendar).GetItemChecked(i)));
            }
        }

        // The resource list's menu item shows only the resources that have appointments.
        [Fact]
        public void SelectResourcesWhoHaveEventsShowsOnlyThose()
        {
            // Only Red gets a meeting (today at 10), so Red should be the only resource left
            // visible.
            using (var calendar = new Calendar((os, c) => c.AddMeeting(os, "Intake", 10, c.Red)))
            {
                var menu = ResourceSchedulerHelper.GetResourceListControl(calendar.Editor).ContextMenu;
                // The menu item is found by the start of its caption.
                menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.StartsWith("Resources that have")).PerformClick();
                var resources = calendar.Editor.SchedulerControl.Storage.Resources;
                Assert.False(resources.GetResourceById(calendar.Blue.Oid).Visible);
                Assert.True(resources.GetResourceById(calendar.Red.Oid).Visible);
                Assert.Equal(new[] { false, true }, Enumerable.Range(0, 2).Select(i => Boxes(calendar).GetItemChecked(i)));
            }
        }

        // Ctrl+C on an appointment and Ctrl+V on another slot store a copy there, booked on that slot's resource; every
        // later paste stores another copy.
        [Fact]
        public void CopiedAppointmentIsPastedIntoTheSelectedSlot()
        {
            // Blue has one meeting today at 10:00, which is copied below.
            using (var calendar = new Calendar((os, c) => c.AddMeeting(os, "Intake", 10, c.Blue)))
            {
                calendar.Select(10, calendar.Blue);
                calendar.Press(Keys.Control | Keys.C);
                calendar.Select(14, calendar.Red);
                // The paste is checked through a new object space, so the copy must already be
                // committed.
                calendar.Press(Keys.Control | Keys.V);
                var copy = calendar.App.CreateObjectSpace().GetObjects<Meeting>().Single(m => m.StartOn.Hour == 14);
                // The copy keeps the subject and the 30-minute length, but is booked on Red, the
                // resource of the column it was pasted into.
                Assert.Equal(("Intake", 30, "Red"), (copy.Subject, copy.Duration, copy.Resources.Single().Caption));
                calendar.Select(14, calendar.Red);
                // Selecting the target slot selects the new appointment, so the grid shows the
                // copy there.
                Assert.Equal("Intake", calendar.Editor.SchedulerControl.SelectedAppointments.Single().Subject);
                calendar.Select(16, calendar.Blue);
                // The clipboard still holds the first appointment, so this paste adds a third
                // meeting at 16:00.
                calendar.Press(Keys.Control | Keys.V);
                Assert.Equal(new[] { 10, 14, 16 }, calendar.App.CreateObjectSpace().GetObjects<Meeting>().Select(m => m.StartOn.Hour).OrderBy(h => h));
            }
        }

        // Group By sets the calendar's grouping: by resource, a column per resource; none, one column.
        [Fact]
        public void GroupByActionSetsTheGrouping()
        {
            using (var calendar = new Calendar())
            {
                // The grouping action is found among the window's actions by its id; its items
                // carry the group type as a string in Data.
                var action = (SingleChoiceAction)calendar.Window.Actions.Single(a => a.Id == "actionGroupType");
                action.DoExecute(action.Items.Single(i => (string)i.Data == "NONE"));
                Assert.Equal(SchedulerGroupType.None, calendar.Editor.SchedulerControl.GroupType);
                // With no grouping, the grid has the time column and a single appointment column.
                Assert.Equal(2, calendar.Grid.Columns.Count);
                action.DoExecute(action.Items.Single(i => (string)i.Data == "RESOURCE"));
                Assert.Equal(SchedulerGroupType.Resource, calendar.Editor.SchedulerControl.GroupType);
                Assert.Equal(new[] { "", "Blue", "Red" }, calendar.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            }
        }

        // An appointment whose row is read-only does not open for editing; another one does.
        [Fact]
        public void ReadOnlyAppointmentsDoNotOpen()
        {
            // Two LockedMeetings in Blue; neither sets EndOn, so each end follows from the start
            // and the default duration.
            using (var calendar = new Calendar((os, c) =>
            {
                var locked = os.CreateObject<LockedMeeting>();
                locked.Subject = "Locked"; locked.StartOn = DateTime.Today.AddHours(9); locked.ReadOnly = true;
                locked.Resources.Add(os.GetObject(c.Blue));
                var open = os.CreateObject<LockedMeeting>();
                open.Subject = "Open"; open.StartOn = DateTime.Today.AddHours(11);
                open.Resources.Add(os.GetObject(c.Blue));
            }))
            {
                // The fixture opened Meeting; the view is reopened on LockedMeeting so the
                // ReadOnly flag is part of the listed type.
                calendar.Open<LockedMeeting>();
                int opened = 0;
                // Counts each request to open the selected item as a detail view.
                calendar.Editor.ProcessSelectedItem += (s, e) => opened++;
                calendar.Select(9, calendar.Blue);
                calendar.DoubleClick();
                // Double-clicking the 9:00 locked appointment must not raise ProcessSelectedItem.
                Assert.Equal(0, opened);
                calendar.Select(11, calendar.Blue);
                calendar.DoubleClick();
                Assert.Equal(1, opened);
                // The opened appointment becomes the view's current object.
                Assert.Equal("Open", ((Meeting)calendar.View.CurrentObject).Subject);
            }
        }
    }
}
