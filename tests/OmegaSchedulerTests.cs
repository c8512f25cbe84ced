/*
 * Tests the scheduler module's non-UI behaviour: calendar settings on list views, the Manage
 * Resources popup, event timing, the resource id XML, start/end validation and stored resource and
 * event-type values. Room and Meeting subclass the module's resource and event bases. Meeting
 * hands the base its live Rooms association through ResourceList, ResourceType and
 * GetSelectedResources. Most tests start from NewApp, which pairs the scheduler module with the
 * empty CalendarModule, and work through object spaces of that application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;
using OmegaScheduler;
using OmegaScheduler.Interfaces;
using OmegaScheduler.Models;
using OmegaScheduler.ViewControllers;
using Xunit;

namespace Tests.Scheduler
{
    // OmegaEvent and OmegaResource are bases for a calendar's own classes, as a caller of the module writes them.
    public class Room : OmegaResource
    {
        public Room(Session session) : base(session) { }
        /// <summary>
        /// The association name must match the one on Meeting.Resources; the two collections are
        /// the two ends of one many-to-many link.
        /// </summary>
        [Association("Meeting-Rooms")]
        public XPCollection<Meeting> Meetings => GetCollection<Meeting>("Meetings");
    }

    public class Meeting : OmegaEvent
    {
        public Meeting(Session session) : base(session) { }
        [Association("Meeting-Rooms")]
        public XPCollection<Room> Resources => GetCollection<Room>("Resources");
        /// <summary>
        /// ResourceList returns the live association collection itself, so adds and removes made
        /// through it reach the stored link and the ResourceId XML.
        /// </summary>
        public override IList ResourceList => Resources;
        /// <summary>
        /// The Manage Resources test checks that the popup's list view takes this type as its
        /// ObjectType.
        /// </summary>
        public override Type ResourceType => typeof(Room);
        /// <summary>
        /// Returns a new list built from the association, so changing the returned list leaves the
        /// meeting's resources as they are.
        /// </summary>
        public override IList<OmegaResource> GetSelectedResources() => Resources.Cast<OmegaResource>().ToList();
    }

    /// <summary>
    /// Passed to TestApplication beside the scheduler module; it declares nothing of its own.
    /// </summary>
    public class CalendarModule : ModuleBase { }

    public class OmegaSchedulerTests
    {
        /// <summary>
        /// Every call builds a separate application, so model changes made in one test don't carry
        /// into another.
        /// </summary>
        static TestApplication NewApp() => new TestApplication(new OmegaSchedulerModule(), new CalendarModule());

        // The program's list views carry the calendar settings, with their defaults.
        [Fact]
        public void EveryListViewHasCalendarSettings()
        {
            // Uses the program's own application model, not NewApp; the cast succeeds only if the
            // list view node carries the calendar settings.
            var settings = (IModelCalendarSettings)new ProgramApplication().Model.Views["DrawingObject_ListView"];
            Assert.Equal(SchedulerViewType.Day, settings.ActiveViewType);
            Assert.Equal(SchedulerGroupType.Date, settings.GroupType);
            settings.GroupType = SchedulerGroupType.Resource;
            Assert.Equal(SchedulerGroupType.Resource, settings.GroupType);
        }

        // Manage Resources opens the ResourceDashboard popup with the resource list, added to the model once; closing it
        // refreshes the calendar.
        [Fact]
        public void ManageResourcesShowsTheResourceDashboardWithTheResourceList()
        {
            var app = NewApp();
            var os = app.CreateObjectSpace();
            os.CreateObject<Room>().Caption = "Blue";
            os.CommitChanges();
            // The list view gets its own object space, so it sees only the committed Room, not
            // objects still pending in os.
            var view = app.CreateListView(app.CreateObjectSpace(), typeof(Meeting), true);
            // The scheduler editor is set before the view goes into a window, so the controller
            // finds a calendar view and activates its action.
            view.Editor = new SchedulerListEditorBase(view.Model);
            var window = app.CreateWindow(TemplateContext.View, null, false);
            window.SetView(view);
            var action = window.GetController<ManageResourcesVC>().ManageResourcesAction;
            Assert.True(action.Active);
            var shown = new List<DashboardView>();
            // Marking the event handled keeps the modal window from opening; each shown dashboard
            // is recorded in order.
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => { e.Handled = true; shown.Add((DashboardView)e.Window.View); };
            // The action runs twice and only the second popup is checked, so repeating it must
            // still produce a ResourceDashboard holding one resource list.
            action.DoExecute();
            action.DoExecute();
            Assert.Equal("ResourceDashboard", shown[1].Id);
            var list = (ListView)shown[1].Items.Single();
            Assert.Equal(typeof(Room), list.ObjectType);
            Assert.Equal("Blue", ((Room)list.CollectionSource.List[0]).Caption);
            // No meetings exist yet, so the calendar's list starts empty.
            Assert.Empty(view.CollectionSource.List);
            // The meeting is committed from a third object space; the calendar picks it up only
            // when the popup's close refreshes it.
            var other = app.CreateObjectSpace();
            other.CreateObject<Meeting>();
            other.CommitChanges();
            Assert.True(shown[1].Close());
            Assert.Single(view.CollectionSource.List);
        }

        // A new event starts at the nearest half hour at or after now (or back to the full hour before a quarter past), lasts
        // 30 minutes, and keeps its start, end and duration in step.
        [Fact]
        public void EventTimesStayInStep()
        {
            // Captured before the meeting is created; the checks below allow for the rounding of
            // the start time.
            var now = DateTime.Now;
            var meeting = NewApp().CreateObjectSpace().CreateObject<Meeting>();
            // Truncates now to the whole minute. For example, at 10:10 the start is 10:00 (a
            // difference of -10), and at 10:20 it is 10:30 (+10).
            var minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            Assert.Contains(meeting.StartOn.Minute, new[] { 0, 30 });
            Assert.InRange((meeting.StartOn - minute).TotalMinutes, -14, 30);
            Assert.Equal(30, meeting.Duration);
            // The 45 seconds are dropped: the end is 9:30:00, 30 minutes after 9:00, not 9:30:45.
            meeting.StartOn = new DateTime(2026, 3, 2, 9, 0, 45);
            Assert.Equal(new DateTime(2026, 3, 2, 9, 30, 0), meeting.EndOn);
            // Changing the duration moves the end: 9:00 + 90 minutes = 10:30.
            meeting.Duration = 90;
            Assert.Equal(new DateTime(2026, 3, 2, 10, 30, 0), meeting.EndOn);
            // Changing the end recomputes the duration: 9:45 - 9:00 = 45 minutes.
            meeting.EndOn = new DateTime(2026, 3, 2, 9, 45, 0);
            Assert.Equal(45, meeting.Duration);
        }

        // The resource ids XML follows the resource list, and setting it replaces the list.
        [Fact]
        public void ResourceIdsFollowTheResources()
        {
            // Nothing is committed; the Oids already exist on the new objects and appear in the
            // XML.
            var os = NewApp().CreateObjectSpace();
            var blue = os.CreateObject<Room>();
            var green = os.CreateObject<Room>();
            var meeting = os.CreateObject<Meeting>();
            meeting.Resources.Add(blue);
            meeting.Resources.Add(green);
            // Only containment is checked, so the exact XML layout is not fixed by this test.
            Assert.Contains(blue.Oid.ToString(), meeting.ResourceId);
            Assert.Contains(green.Oid.ToString(), meeting.ResourceId);
            var other = os.CreateObject<Meeting>();
            other.Resources.Add(green);
            // Copying another meeting's XML replaces the whole list: blue goes, green stays, and
            // the XML then holds green only.
            meeting.ResourceId = other.ResourceId;
            Assert.Equal(new[] { green }, meeting.Resources.ToArray());
            Assert.DoesNotContain(blue.Oid.ToString(), meeting.ResourceId);
        }

        // An event that ends before it starts is refused on commit; equal start and end pass.
        [Fact]
        public void EventEndingBeforeItStartsIsRefused()
        {
            var app = NewApp();
            var os = app.CreateObjectSpace();
            var meeting = os.CreateObject<Meeting>();
            // The meeting is shown in a detail view inside a window before committing; the commit
            // below is expected to throw a ValidationException.
            app.CreateWindow(TemplateContext.View, null, false).SetView(app.CreateDetailView(os, meeting));
            meeting.EndOn = meeting.StartOn.AddMinutes(-5);
            Assert.Contains("The start date must be less than the end date", Assert.Throws<ValidationException>(() => os.CommitChanges()).Message);
            meeting.EndOn = meeting.StartOn;
            os.CommitChanges();
        }

        // A resource starts white and active and keeps its colour; an event keeps its event type.
        [Fact]
        public void ResourceAndEventTypeAreStored()
        {
            var app = NewApp();
            var os = app.CreateObjectSpace();
            var room = os.CreateObject<Room>();
            Assert.True(room.Active);
            // 0xFFFFFF is white in OLE colour form.
            Assert.Equal(0xFFFFFF, room.OleColor);
            room.Caption = "Blue";
            room.SortOrder = 2;
            room.Color = System.Drawing.Color.Blue;
            var meeting = os.CreateObject<Meeting>();
            meeting.EventType = os.CreateObject<EventType>();
            meeting.EventType.Name = "Intake";
            os.CommitChanges();
            var stored = app.CreateObjectSpace().GetObjects<Room>().Single();
            // Colours are compared by ToArgb, because Color equality also compares names and a
            // colour read back from storage need not equal the named Color.Blue.
            Assert.Equal(("Blue", 2, System.Drawing.Color.Blue.ToArgb()), (stored.Caption, stored.SortOrder, stored.Color.ToArgb()));
            // Id on the stored resource equals the Oid the new room was given.
            Assert.Equal(room.Oid, stored.Id);
            Assert.Equal("Intake", app.CreateObjectSpace().GetObjects<Meeting>().Single().EventType.Name);
        }
    }
}
