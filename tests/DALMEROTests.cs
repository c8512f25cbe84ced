/*
 * Drives the application end to end. Every fact starts its own logged-on ProgramApplication
 * through Start, creates object spaces, and works the models, views and controller actions the way
 * the user interface would. It then reads the stored result back through a fresh object space.
 * Shared helpers build the pieces: Named creates a lookup with a Name, NewStay creates a stay with
 * a new client, Booking creates a one-hour room booking, Show and ShowSaved put a view in a window
 * with its controls created, ShowNested finds a nested list's frame, and WithPopup answers the
 * next modal window in place of a user. Facts that change process-wide state, such as a static
 * event, the thread culture or an environment variable, restore it in finally blocks.
 */
using System;
using System.Linq;
using DALMERO.Module;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Enumerations;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.HUDObjects;
using DALMERO.Module.ViewControllers;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Stays;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Templates;
using MilaRix.Models;
using Xunit;

namespace Tests.DALMEROJobs
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so facts that touch static
    /// events, thread culture, environment variables and open forms never run alongside other
    /// application tests.
    /// </summary>
    [Collection("Application")]
    public class DALMEROTests
    {
        /// <summary>
        /// A new application for each fact keeps the object spaces and windows of one fact out of
        /// the next.
        /// </summary>
        static ProgramApplication Start() => new ProgramApplication().LogOnAs();

        /// <summary>
        /// Finds the staff account whose UserName is Administrator; the facts compare CreatedBy,
        /// AssignedTo and StaffMember defaults against it.
        /// </summary>
        static Staff Admin(IObjectSpace os) => os.FindObject<Staff>(new BinaryOperator("UserName", "Administrator"));

        static T Named<T>(IObjectSpace os, string name) where T : class
        {
            // Sets Name through dynamic dispatch so one helper serves every lookup type; a type
            // without a settable Name fails at run time, not at compile time.
            var item = os.CreateObject<T>();
            ((dynamic)item).Name = name;
            return item;
        }

        [Fact]
        public void ModuleRunsItsUpdateScriptsOnceAndBringsItsRequiredModules()
        {
            var app = Start();
            // Loading the module must also load the address and phone modules it requires.
            Assert.Contains(app.Modules, m => m is VeldeLorModule);
            Assert.Contains(app.Modules, m => m is OmegaAddresses.OmegaAddressesModule);
            Assert.Contains(app.Modules, m => m is OmegaPhones.OmegaPhonesModule);
            var os = app.CreateObjectSpace();
            // One update ID for each expected script; the script-running fact below expects the
            // same count of ten.
            var ids = new[] { "3a831ff7-4f08-482e-be15-6650dc900ecf", "736b4f68-89ff-4d6f-b3dc-6cfa07037363", "4fa498bd-6f37-4450-8faf-94ef94cbeab4",
                "a998ea50-dd39-4df9-8f73-9caddcf0bd60", "61E3B4AF-AA30-4B33-A47D-65F0699F2FEC", "B542F53D-137E-4FFF-B357-8E385B6632B2",
                "9eb4bb4e-7408-4b96-9f14-297c2400802a", "951492DE-ADFB-4E20-87B1-6E67BF969D82", "d17e6729-c288-4c00-a052-0b95b808a2b1",
                "1b5e2d4f-d587-4bab-ab92-fc9069e80dda" };
            foreach (var id in ids)
                Assert.NotNull(os.FindObject<AutomaticUpdateScript>(new BinaryOperator("UpdateID", id)));
        }

        [Fact]
        public void UpdaterSeedsTheFourRolesWithTheirTypeRights()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // Looks a role up by its name; the four names used below are the seeded roles.
            StaffRole Role(string name) => os.FindObject<StaffRole>(new BinaryOperator("Name", name));
            var admin = Role("Administrators (No Customization)");
            Assert.True(admin.IsAdministrative && admin.CanEditModel && admin.DisableCustomization);
            var limited = Role("Staff (Limited)");
            // Single fails unless the role has exactly one Client permission, so the later update
            // must not add a duplicate.
            var client = limited.TypePermissions.Single(p => p.TargetType == typeof(Client));
            Assert.True(client.AllowWrite && client.AllowCreate && !client.AllowDelete);
            var readOnly = Role("Staff (Read Only)");
            Assert.False(readOnly.TypePermissions.Single(p => p.TargetType == typeof(Client)).AllowWrite);
            Assert.NotNull(Role("Volunteer"));
            // A type the stored role has no right for yet takes its exception entry on the next update, not the defaults.
            os.Delete(client);
            os.CommitChanges();
            app.UpdateDatabase();
            var later = app.CreateObjectSpace();
            Assert.Equal(1, later.GetObjects<StaffRole>().Count(r => r.Name == "Volunteer"));
            client = later.FindObject<StaffRole>(new BinaryOperator("Name", "Staff (Limited)")).TypePermissions.Single(p => p.TargetType == typeof(Client));
            Assert.True(client.AllowWrite && client.AllowCreate);
        }

        [Fact]
        public void ClientNamesFollowTheOptionsFormatAndAreStoredEncrypted()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var person = os.CreateObject<Client>();
            person.FirstName = "Jane";
            person.LastName = "Doe";
            os.CommitChanges();
            // The default format is the last name, a comma, then the first name.
            Assert.Equal("Doe, Jane", person.FullName);
            Assert.NotNull(person.Address);
            Assert.NotNull(person.PersonID);
            var options = ApplicationOptions.GetInstance<ProgramOptions>(os);
            // The new format shows after the next name change and save: Jane with Roe gives "Jane
            // Roe".
            options.NameFormat = NameFormat.FirstNameThenLastName;
            person.LastName = "Roe";
            os.CommitChanges();
            Assert.Equal("Jane Roe", person.FullName);
            // Reaches the XPO class info of FirstName so its value converter can be tested
            // directly.
            var member = ((DevExpress.Xpo.Session)((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session).GetClassInfo(typeof(GenericPerson)).GetMember("FirstName");
            var stored = member.Converter.ConvertToStorageType("Jane");
            // The stored form must differ from the plain name and convert back to it, and a fresh
            // object space must read the plain name.
            Assert.NotEqual("Jane", stored);
            Assert.Equal("Jane", member.Converter.ConvertFromStorageType(stored));
            Assert.Equal("Jane", app.CreateObjectSpace().GetObject(person).FirstName);
        }

        [Fact]
        public void ActivityStartsOnTheHalfHourAndRefusesADoubleBookedStaffMember()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var first = os.CreateObject<Activity>();
            // A new activity starts on a half-hour mark between 15 minutes before and 30 minutes
            // after now, and lasts 30 minutes by default.
            Assert.Equal(0, first.StartOn.Minute % 30);
            Assert.True(first.StartOn >= DateTime.Now.AddMinutes(-15) && first.StartOn <= DateTime.Now.AddMinutes(30));
            Assert.Equal(30, first.Duration);
            // Times far in the future avoid anything already booked; 10:00–11:00 and then
            // 10:30–11:30 for the same staff member overlap by half an hour.
            first.StartOn = new DateTime(2030, 1, 7, 10, 0, 0);
            first.EndOn = first.StartOn.AddHours(1);
            first.StaffMember = Admin(os);
            os.CommitChanges();
            var second = os.CreateObject<Activity>();
            second.StartOn = new DateTime(2030, 1, 7, 10, 30, 0);
            second.EndOn = second.StartOn.AddHours(1);
            second.StaffMember = Admin(os);
            Assert.Throws<InvalidOperationException>(() => os.CommitChanges());
            // Only the first activity reaches the store, because the refused commit leaves the
            // second unsaved.
            Assert.Single(app.CreateObjectSpace().GetObjects<Activity>());
        }

        [Fact]
        public void AdministrativeTimeRefusesARoomBookedAtTheSameTime()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var room = Named<RoomResource>(os, "Room 1");
            var first = os.CreateObject<AdministrativeTime>();
            first.StartOn = new DateTime(2030, 1, 7, 10, 0, 0);
            first.EndOn = first.StartOn.AddHours(1);
            first.RoomResource.Add(room);
            os.CommitChanges();
            // The second booking lives in another object space, so the conflict must be found
            // against stored data; GetObject brings the room into that space.
            var other = app.CreateObjectSpace();
            var second = other.CreateObject<AdministrativeTime>();
            second.StartOn = new DateTime(2030, 1, 7, 10, 30, 0);
            second.EndOn = second.StartOn.AddHours(1);
            second.RoomResource.Add(other.GetObject(room));
            Assert.Throws<InvalidOperationException>(() => other.CommitChanges());
        }

        [Fact]
        public void StayBedRefusesAnOverlappingStayOfTheSameBed()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var bed = Named<Bed>(os, "Bed 1");
            var first = os.CreateObject<StayBed>();
            first.Bed = bed;
            first.StartDay = new DateTime(2030, 1, 1);
            first.EndDay = new DateTime(2030, 1, 10);
            os.CommitChanges();
            var next = os.CreateObject<StayBed>();
            // A bed stay with no end that starts on the previous stay's end day is accepted, so
            // touching days do not count as an overlap.
            next.Bed = bed;
            next.StartDay = new DateTime(2030, 1, 10);
            os.CommitChanges();
            var overlapping = os.CreateObject<StayBed>();
            overlapping.Bed = bed;
            overlapping.StartDay = new DateTime(2030, 1, 5);
            overlapping.EndDay = new DateTime(2030, 1, 8);
            // Days 5 to 8 lie inside the first stay's days 1 to 10, so the commit is refused.
            Assert.Throws<InvalidOperationException>(() => os.CommitChanges());
        }

        /// <summary>
        /// Marking ModalWindowShowing as handled keeps the modal window from being shown and passes
        /// it to answer, so run can execute a popup action without blocking; the handler is removed
        /// in finally so it cannot answer later popups.
        /// </summary>
        internal static void WithPopup(XafApplication app, Action<Window> answer, Action run)
        {
            EventHandler<ShownWindowEventArgs> handler = (s, e) => { e.Handled = true; answer(e.Window); };
            app.ShowViewStrategy.ModalWindowShowing += handler;
            try { run(); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= handler; }
        }

        internal static Window Show(XafApplication app, View view)
        {
            // Creates a window that is not the main window, in the view template context.
            var window = app.CreateWindow(TemplateContext.View, null, false);
            window.SetView(view);
            // Creating the controls builds the view's property editors, which ShowNested and the
            // control searches rely on.
            view.CreateControls();
            return window;
        }

        /// <summary>Saves the object space and shows the object's detail view.</summary>
        internal static Window ShowSaved(XafApplication app, IObjectSpace os, object obj)
        {
            // The commit happens before the view is created, so the view always opens on stored
            // objects.
            os.CommitChanges();
            return Show(app, app.CreateDetailView(os, obj));
        }

        /// <summary>The nested frame of a shown detail view's collection member (a member path where an owned object's members are expanded).</summary>
        internal static Frame ShowNested(DetailView detail, string member) =>
            detail.GetItems<DevExpress.ExpressApp.Editors.ListPropertyEditor>().Single(e => e.Id == member).Frame;

        [Fact]
        public void UpdateScriptsRunAgainstTheStoreAndAreRecordedAsDone()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session;
            var module = app.Modules.OfType<VeldeLorModule>().Single();
            // Asks for both the pre-update and the update scripts from DateTime.MinValue; the
            // count of ten matches the IDs checked in the module fact.
            var scripts = module.GetPreUpdateScripts(DateTime.MinValue).Concat(module.GetUpdateScripts(DateTime.MinValue)).ToList();
            Assert.Equal(10, scripts.Count);
            foreach (var script in scripts)
            {
                // An empty or null result counts as success, and any returned text becomes the
                // failure message.
                Assert.True(string.IsNullOrEmpty(script.Run(session)), script.UpdateDescription);
                Assert.Contains(os.GetObjects<AutomaticUpdateScript>(), s => s.UpdateID == script.UpdateID);
            }
            var count = os.GetObjects<AutomaticUpdateScript>().Count;
            // Running the update manager again must add no records, because every script is
            // already recorded as done.
            MilaRix.Utils.AutomaticUpdateScriptManager.RunUpdates(app.CreateObjectSpace());
            Assert.Equal(count, app.CreateObjectSpace().GetObjects<AutomaticUpdateScript>().Count);
        }

        [Fact]
        public void UpdateScriptDatesReadTheSameUnderAnyCulture()
        {
            var module = Start().Modules.OfType<VeldeLorModule>().Single();
            var scripts = module.GetPreUpdateScripts(DateTime.MinValue).Concat(module.GetUpdateScripts(DateTime.MinValue)).ToList();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The Thai culture uses the Buddhist calendar, whose years run 543 higher, so reading
            // a script date through the culture would leave the expected range; the original
            // culture is restored in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try { Assert.All(scripts, s => Assert.InRange(s.CreatedDate.Year, 2014, 2016)); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void LicensingConstantsDeclareTheStayLimitAndShelterEntries()
        {
            var entries = new DALMERO.Module.Licensing.WSLicensingConstants().RequiredEntries();
            // Both the entry names and their value types are compared in order.
            Assert.Equal(new[] { "MaxStays", "ShelterID" }, entries.Select(e => e.Name));
            Assert.Equal(new[] { typeof(int), typeof(string) }, entries.Select(e => e.ValueType));
        }

        static Stay NewStay(IObjectSpace os, DateTime? discharge = null)
        {
            // Every stay gets a new client; a discharge date, when given, makes the stay a past
            // one instead of a current one.
            var stay = os.CreateObject<Stay>();
            stay.GenericPerson = os.CreateObject<Client>();
            if (discharge != null) stay.DischargeDate = discharge.Value;
            return stay;
        }

        [Fact]
        public void StayLicenceRefusesAFourthCurrentStayWithoutALicensedMaximum()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // The first stay is shown and saved, then one discharged stay and two current ones
            // follow, for three current stays in all.
            var detail = app.CreateDetailView(os, NewStay(os));
            Show(app, detail);
            os.CommitChanges();
            NewStay(os, DateTime.Today.AddDays(-3));
            NewStay(os);
            NewStay(os);
            os.CommitChanges();
            var other = app.CreateObjectSpace();
            // A fourth current stay, made in a separate object space and view, must be refused
            // with the exact licence message.
            var fourth = app.CreateDetailView(other, NewStay(other));
            Show(app, fourth);
            var refused = Assert.Throws<InvalidOperationException>(() => other.CommitChanges());
            Assert.Equal("The licence does not allow another current Stay.", refused.Message);
            // Editing and saving an existing current stay is still allowed, because it adds no
            // current stay.
            var current = (Stay)detail.CurrentObject;
            current.AdmissionStatement = "still current";
            os.CommitChanges();
        }

        // A stay's detail view shows its associated stays as a nested list; New there (AssociatedStayVC makes the open stay
        // the master), Link and Unlink change the stay's own object space, and the stay's Save stores them.
        [Fact]
        public void StaysNestedAssociatedStaysAreSavedByTheStaysSave()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // The two discharged stays are the candidates for Link, and the master stay itself is
            // current.
            var stay = NewStay(os);
            var other = NewStay(os, DateTime.Today.AddDays(-3));
            var third = NewStay(os, DateTime.Today.AddDays(-3));
            var window = ShowSaved(app, os, stay);
            var detail = (DetailView)window.View;
            var nested = ShowNested(detail, "AssociatedStays");
            Assert.Equal("Stay_AssociatedStays_ListView", nested.View.Id);
            var newAction = nested.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().NewObjectAction;
            // The popup's new stay gets a client and a discharge date and is accepted; it should
            // then sit among the master's associated stays.
            WithPopup(app, popup =>
            {
                ((Stay)popup.View.CurrentObject).GenericPerson = os.CreateObject<Client>();
                ((Stay)popup.View.CurrentObject).DischargeDate = DateTime.Today.AddDays(-1);
                popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute();
            }, () => newAction.DoExecute(newAction.Items.First(i => (Type)i.Data == typeof(Stay))));
            var link = nested.GetController<DevExpress.ExpressApp.SystemModule.LinkUnlinkController>();
            WithPopup(app, popup =>
            {
                var list = (ListView)popup.View;
                // The popup list holds its own copies of the stays, so they are matched by Oid.
                list.SetSelection(list.CollectionSource.List.Cast<Stay>().Where(s => s.Oid == other.Oid || s.Oid == third.Oid).ToList());
                popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute();
            }, () => link.LinkAction.DoExecute());
            ((ListView)nested.View).SetSelection(new[] { third });
            // Unlinking the third stay leaves the new stay and the other discharged one.
            link.UnlinkAction.DoExecute();
            // Only this Save stores the nested changes; a fresh space must then see two associated
            // stays and no master on the unlinked stay.
            window.GetController<DevExpress.ExpressApp.SystemModule.ModificationsController>().SaveAction.DoExecute();
            var stored = app.CreateObjectSpace().GetObject(stay).AssociatedStays;
            Assert.Equal(2, stored.Count);
            Assert.Contains(stored, s => s.Oid == other.Oid);
            Assert.Contains(stored, s => s.DischargeDate == DateTime.Today.AddDays(-1));
            Assert.Null(app.CreateObjectSpace().GetObject(third).MasterStay);
        }

        [Fact]
        public void InsertingATemplateAddsItsMissingItemsToTheStaysCheckList()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var stay = NewStay(os);
            // A template with two items, each due seven days after it is inserted.
            var template = Named<DALMERO.Module.Models.CheckLists.CheckListTemplate>(os, "Intake");
            foreach (var name in new[] { "ID card", "Keys" })
            {
                var item = os.CreateObject<DALMERO.Module.Models.CheckLists.CheckListTemplateItem>();
                item.Item = Named<DALMERO.Module.Models.CheckLists.CheckListItem>(os, name);
                item.DaysToComplete = 7;
                template.CheckListTemplateItem.Add(item);
            }
            var detail = (DetailView)ShowSaved(app, os, stay).View;
            var entries = ShowNested(detail, "CheckList.CheckListEntries");
            var action = (DevExpress.ExpressApp.Actions.SimpleAction)entries.GetController<DALMERO.Module.ViewControllers.CheckListTemplatesVC>().Actions["actionInsertCheckListTemplate"];
            // Inserting the same template twice must still give one entry for each item, since
            // only missing items are added.
            for (int i = 0; i < 2; i++)
                WithPopup(app, popup =>
                {
                    ((ListView)popup.View).SetSelection(new[] { popup.View.ObjectSpace.GetObject(template) });
                    popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute();
                }, () => action.DoExecute());
            var added = stay.CheckList.CheckListEntries;
            Assert.Equal(new[] { "ID card", "Keys" }, added.Select(e => e.Item.Name).OrderBy(n => n));
            // Due dates are compared by date only, so the time of insertion does not matter.
            Assert.All(added, e => Assert.Equal(DateTime.Now.AddDays(7).Date, e.DueDate.Date));
        }

        [Fact]
        public void ClinicalNotesOlderThanTheOptionsLimitAreReadOnly()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // With a 30-day lock, the note back-dated 31 days is past the limit and the new note
            // is not.
            ApplicationOptions.GetInstance<ProgramOptions>(os).DaysUntilNotesAreLocked = 30;
            var old = os.CreateObject<ClinicalNote>();
            old.DateCreated = DateTime.Now.AddDays(-31);
            var recent = os.CreateObject<ClinicalNote>();
            Assert.Equal(Admin(os), recent.CreatedBy);
            os.CommitChanges();
            Assert.False(Show(app, app.CreateDetailView(os, old)).View.AllowEdit);
            Assert.True(Show(app, app.CreateDetailView(os, recent)).View.AllowEdit);
        }

        [Fact]
        public void ASessionsOnlyClientBringsItsDefaultTypeProgramAndLocation()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var person = os.CreateObject<Client>();
            person.DefaultSessionType = Named<ActivitySessionType>(os, "Counselling");
            person.DefaultProgramType = Named<ProgramType>(os, "Shelter");
            person.CurrentLocation = Named<ServiceLocation>(os, "Main office");
            os.CommitChanges();
            // Adding this client's person link to the session's people copies the client's default
            // session type, program type and location onto the session.
            var link = os.CreateObject<GenericPerson_Activity>();
            link.GenericPerson = person;
            var session = os.CreateObject<ActivitySession>();
            var detail = app.CreateDetailView(os, session);
            Show(app, detail);
            // This also checks that the nested list of people uses the session-specific list view.
            Assert.Equal("ActivitySession_GenericPerson_ListView", ShowNested(detail, "GenericPerson").View.Id);
            session.GenericPerson.Add(link);
            Assert.Equal(person.DefaultSessionType, session.SessionType);
            Assert.Equal(person.DefaultProgramType, session.ProgramType);
            Assert.Equal(person.CurrentLocation, session.ServiceLocation);
        }

        // New on a session's (read-only) list of people makes a person link of that session; the person-activity New of
        // GenericPerson_ActivityListView is kept for a person's list.
        [Fact]
        public void NewOnASessionsPeopleLinksAPersonToIt()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = os.CreateObject<ActivitySession>();
            var detail = app.CreateDetailView(os, session);
            Show(app, detail);
            var newAction = ShowNested(detail, "GenericPerson").GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().NewObjectAction;
            // Accepting the popup unchanged is enough; exactly one link must result, and it must
            // point back at the shown session.
            WithPopup(app, popup => popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute(), () => newAction.DoExecute(null));
            Assert.Same(session, session.GenericPerson.Single().ActivitySession);
        }

        // Linking a person to a session commits nothing; a later rollback drops the link.
        [Fact]
        public void LinkingAPersonToASessionWaitsForTheSave()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = os.CreateObject<ActivitySession>();
            var client = os.CreateObject<Client>();
            os.CommitChanges();
            session.Client = client;
            os.Rollback();
            Assert.Empty(app.CreateObjectSpace().GetObjects<GenericPerson_Activity>());
        }

        // From a client's screen: the activity that New opens in its own nested space is handed to the client by the popup's OK.
        [Fact]
        public void OkOnANewPersonActivityKeepsItForTheClientsSave()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            var detail = (DetailView)ShowSaved(app, os, client).View;
            var newAction = ShowNested(detail, "ActivitySessions").GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().NewObjectAction;
            WithPopup(app, popup => popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute(), () => newAction.DoExecute(null));
            os.CommitChanges();
            // Exactly one activity link must be stored for the client, and it must point at a
            // session.
            Assert.NotNull(app.CreateObjectSpace().GetObject(client).ActivitySessions.Single().ActivitySession);
        }

        [Fact]
        public void ResetViewSettingsIsOffInEveryView()
        {
            var app = Start();
            var frame = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(Stay), true));
            // The reset-view-settings controller stays off even in a freshly shown list view.
            Assert.False(frame.GetController<DevExpress.ExpressApp.SystemModule.ResetViewSettingsController>().Active);
        }

        [Fact]
        public void SplittingASessionGivesEachClientButTheLastANewSessionWithOneSplitId()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = os.CreateObject<ActivitySession>();
            session.SessionType = Named<ActivitySessionType>(os, "Group");
            var clients = new[] { "Ann", "Bea", "Cy" }.Select(n => { var c = os.CreateObject<Client>(); c.FirstName = n; return c; }).ToList();
            os.CommitChanges();
            // Each assignment to Client adds a person link, so the session ends up with three
            // people.
            foreach (var c in clients) session.Client = c;
            os.CommitChanges();
            var list = app.CreateListView(os, typeof(ActivitySession), true);
            var frame = Show(app, list);
            list.SetSelection(new[] { session });
            var split = frame.GetController<DALMERO.Module.ViewControllers.SplitActivitiesVC>().Actions["actionSplitActivity"];
            Assert.True(split.Active);
            ((DevExpress.ExpressApp.Actions.SimpleAction)split).DoExecute();
            os.CommitChanges();
            var sessions = app.CreateObjectSpace().GetObjects<ActivitySession>();
            // Three people give three sessions with one person each; the original keeps the last
            // client, Cy, and all of them share one split ID.
            Assert.Equal(3, sessions.Count);
            Assert.All(sessions, s => Assert.Single(s.GenericPerson));
            Assert.Single(sessions.Select(s => s.SplitActivityID).Distinct());
            Assert.Equal("Cy", os.GetObject(session).GenericPerson.Single().GenericPerson.FirstName);
        }

        [Fact]
        public void WaitingListOpensFromTheCallListAsAModalList()
        {
            var app = Start();
            var frame = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(DALMERO.Module.Models.Calls.Call), true));
            var action = (DevExpress.ExpressApp.Actions.SimpleAction)frame.GetController<DALMERO.Module.ViewControllers.WaitingListVC>().Actions["actionWaitingList"];
            Assert.True(action.Active);
            View shown = null;
            // The popup handler records the shown view instead of displaying it.
            WithPopup(app, popup => shown = popup.View, () => action.DoExecute());
            Assert.Equal(typeof(WaitingListEntry), ((ListView)shown).ObjectTypeInfo.Type);
            var stays = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(Stay), true));
            // The same action is inactive in a stay list; besides the call list, the scheduler
            // fact shows it active in the worksheet view.
            Assert.False(stays.GetController<DALMERO.Module.ViewControllers.WaitingListVC>().Actions["actionWaitingList"].Active);
        }

        [Fact]
        public void DashboardShowsTheCurrentStaysCountedAgainAfterAStayIsSaved()
        {
            var app = Start();
            var main = app.ShowMainWindow();
            var action = (DevExpress.ExpressApp.Actions.PopupWindowShowAction)main.GetController<DALMERO.Module.WindowControllers.ShowDashboardWC>().Actions["actionDashboard"];
            View shown = null;
            WithPopup(app, popup => shown = popup.View, () => action.DoExecute());
            Assert.Equal(0, ((WSDashboard)shown.CurrentObject).CurrentStays);
            var os = app.CreateObjectSpace();
            NewStay(os);
            // With one current and one discharged stay saved, the reopened dashboard shows 1, so
            // discharged stays are not counted and the value is taken afresh.
            NewStay(os, DateTime.Today.AddDays(-1));
            os.CommitChanges();
            WithPopup(app, popup => shown = popup.View, () => action.DoExecute());
            Assert.Equal(1, ((WSDashboard)shown.CurrentObject).CurrentStays);
        }

        [Fact]
        public void NewHudRecordIsAskedForItsTypeAndOpensInThatTypesViewOnlyFromAStay()
        {
            var app = Start();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var stay = NewStay(os);
            var detail = (DetailView)ShowSaved(app, os, stay).View;
            var records = ShowNested(detail, "HUDObject");
            var newAction = records.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().NewObjectAction;
            // New first asks for a collection type in a parameters popup; accepting ProjectExit
            // opens the main window on that type's detail view, with the record tied to the stay
            // in that view's space.
            WithPopup(app, popup =>
            {
                ((HUDParameters)popup.View.CurrentObject).CollectionType = CollectionType.ProjectExit;
                popup.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute();
            }, () => newAction.DoExecute(newAction.Items.First()));
            Assert.Equal("HUDObject_DetailView_ProjectExit", app.MainWindow.View.Id);
            var record = (HUDObject)app.MainWindow.View.CurrentObject;
            Assert.Equal(CollectionType.ProjectExit, record.CollectionType);
            Assert.Same(app.MainWindow.View.ObjectSpace.GetObject(stay), record.Stay);
            var list = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(HUDObject), true));
            var rootNew = list.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().NewObjectAction;
            // New from a root HUDObject list has no stay to tie the record to, and it must fail.
            Assert.ThrowsAny<Exception>(() => rootNew.DoExecute(rootNew.Items.First()));
        }

        [Fact]
        public void SchedulerViewSwitchesBetweenTheWorksheetAndAllActivities()
        {
            var app = Start();
            app.ShowMainWindow();
            var all = app.CreateListView(app.CreateObjectSpace(), typeof(Activity), true);
            app.MainWindow.SetView(all);
            var action = (DevExpress.ExpressApp.Actions.SingleChoiceAction)app.MainWindow.GetController<DALMERO.Module.ViewControllers.SchedulerWorksheetSelectionVC>().Actions["actionSchedulerView"];
            // The items carry model nodes, whose Id values list the worksheet view first and then
            // the plain activity list.
            Assert.Equal(new[] { "ActivityWorksheet_ListView", "Activity_ListView" }, action.Items.Select(i => ((DevExpress.ExpressApp.Model.IModelNode)i.Data).GetValue<string>("Id")));
            // Picking the first item swaps the main window's view to the worksheet, where the
            // waiting-list action is active.
            action.DoExecute(action.Items[0]);
            Assert.Equal("ActivityWorksheet_ListView", app.MainWindow.View.Id);
            Assert.True(app.MainWindow.GetController<DALMERO.Module.ViewControllers.WaitingListVC>().Actions["actionWaitingList"].Active);
        }

        [Fact]
        public void SessionSubjectNamesTypeRoomAndClientsAndMarksANoShow()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = os.CreateObject<ActivitySession>();
            session.SessionType = Named<ActivitySessionType>(os, "Intake");
            session.Room = Named<RoomResource>(os, "Room 1");
            var client = os.CreateObject<Client>();
            client.FirstName = "Jane";
            client.LastName = "Doe";
            os.CommitChanges();
            session.Client = client;
            session.Client = client;
            // Assigning the same client twice leaves only one person link.
            Assert.Single(session.GenericPerson);
            // The subject is the session type, the room, a dash, then the client's full name in
            // the default format.
            Assert.Equal("Intake Room 1 - Doe, Jane", session.GetSubject());
            session.NoShow = true;
            os.CommitChanges();
            Assert.EndsWith(" - Doe, Jane", session.Subject);
            // Intake and Group are both shown in activities, but only Intake lists State as a
            // funder, so a State-funded session offers an empty entry and Intake only.
            var state = Named<Funder>(os, "State");
            session.SessionType.ShowInActivity = true;
            session.SessionType.Funder.Add(state);
            Named<ActivitySessionType>(os, "Group").ShowInActivity = true;
            session.Funder = state;
            os.CommitChanges();
            app.ShowMainWindow();
            var view = app.CreateDetailView(os, session);
            // Showing the view with the main window as source builds its Windows Forms controls,
            // so the editor can be found by its control name.
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            var types = FindControl<System.Windows.Forms.ComboBox>((System.Windows.Forms.Control)view.Control, "SessionType");
            // The drop-down items are wrappers whose Value property is read by reflection.
            Assert.Equal(new object[] { null, session.SessionType }, types.Items.Cast<object>().Select(i => i.GetType().GetProperty("Value").GetValue(i)));
            // The no-show prefix is only asserted here, after the view has been shown.
            Assert.StartsWith("No Show: Intake", session.Subject);
        }

        [Fact]
        public void OtherActivitiesAreNamedAfterTheirClassAndType()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var training = os.CreateObject<TrainingTime>();
            training.TrainingTimeType = Named<TrainingTimeType>(os, "First aid");
            var outreach = os.CreateObject<Outreach>();
            outreach.OutreachType = Named<OutreachType>(os, "School visit");
            var away = os.CreateObject<NonWorkingTime>();
            os.CommitChanges();
            // The subject is the class caption, a dash, then the type name; with no type, the text
            // ends after the dash.
            Assert.Equal("Training Time - First aid", training.Subject);
            Assert.Equal("Outreach - School visit", outreach.Subject);
            Assert.Equal("Non Working Time - ", away.Subject);
            var firstAid = training.TrainingTimeType;
            var paid = Named<Funder>(os, "State");
            firstAid.Funder.Add(paid);
            // Fire drill has no funder, so a training time funded by State offers only First aid
            // besides the empty entry.
            Named<TrainingTimeType>(os, "Fire drill");
            var other = os.CreateObject<TrainingTime>();
            other.Funder = paid;
            os.CommitChanges();
            app.ShowMainWindow();
            var view = app.CreateDetailView(os, other);
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            var types = FindControl<System.Windows.Forms.ComboBox>((System.Windows.Forms.Control)view.Control, "TrainingTimeType");
            Assert.Equal(new object[] { null, firstAid }, types.Items.Cast<object>().Select(i => i.GetType().GetProperty("Value").GetValue(i)));
        }

        /// <summary>
        /// Depth-first search that returns the control itself when both name and type match,
        /// otherwise the first match among its children in order, otherwise null.
        /// </summary>
        static T FindControl<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control =>
            parent.Name == name && parent is T found ? found : parent.Controls.Cast<System.Windows.Forms.Control>().Select(c => FindControl<T>(c, name)).FirstOrDefault(c => c != null);

        [Fact]
        public void CallStartsNowByItsStaffKeepsTimesInStepAndTakesTheTypesTemplate()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var call = os.CreateObject<DALMERO.Module.Models.Calls.Call>();
            // A new call belongs to the administrator and starts at the current time.
            Assert.Equal(Admin(os), call.CreatedBy);
            Assert.True((DateTime.Now - call.CallStartDate).TotalMinutes < 1);
            call.CallStartTime = new DateTime(2030, 1, 7, 9, 0, 0);
            call.CallEndTime = new DateTime(2030, 1, 7, 10, 15, 0);
            // The duration is the minutes between start and end, so 9:00 to 10:15 gives 75.
            Assert.Equal(75, call.Duration);
            // Moving the start keeps the duration, so the end moves with it: 11:00 plus 75 minutes
            // is 12:15.
            call.CallStartTime = new DateTime(2030, 1, 7, 11, 0, 0);
            Assert.Equal(new DateTime(2030, 1, 7, 12, 15, 0), call.CallEndTime);
            // An estimated age of 30 sets the birth date to today minus 30 years and marks it as
            // estimated.
            call.EstimatedAge = 30;
            Assert.Equal(DateTime.Today.AddYears(-30), call.DateOfBirth);
            Assert.True(call.DateOfBirthEstimated);
            var type = Named<CallType>(os, "Crisis");
            type.CallNotesTemplate = "Safety plan:";
            call.CallNotes = "Called at night. ";
            var view = app.CreateDetailView(os, call);
            var save = Show(app, view).GetController<DevExpress.ExpressApp.SystemModule.ModificationsController>().SaveAction;
            // Picked in the view's drop-down (as by keyboard: the selection changes, no mouse commit).
            var types = FindControl<System.Windows.Forms.ComboBox>((System.Windows.Forms.Control)view.Control, "CallType");
            // Setting SelectedItem imitates a keyboard pick, and that change alone must append the
            // type's template after the existing notes.
            types.SelectedItem = types.Items.Cast<object>().Single(i => i.ToString() == "Crisis");
            Assert.Equal("Called at night. Safety plan:", call.CallNotes);
            // A zero duration makes Save show a warning; answered with Cancel, nothing is stored
            // and one message is captured; answered with OK, the call is stored with duration 0.
            call.Duration = 0;
            app.Answer = System.Windows.Forms.DialogResult.Cancel;
            save.DoExecute();
            Assert.Contains("The duration should be longer than 0 minutes", app.Messages.Single());
            Assert.Empty(app.CreateObjectSpace().GetObjects<DALMERO.Module.Models.Calls.Call>());
            app.Answer = System.Windows.Forms.DialogResult.OK;
            save.DoExecute();
            Assert.Equal(0, app.CreateObjectSpace().GetObjects<DALMERO.Module.Models.Calls.Call>().Single().Duration);
        }

        [Fact]
        public void StayIsNamedCountsNightsAwayAndDefaultsItsFollowUp()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var options = ApplicationOptions.GetInstance<ProgramOptions>(os);
            options.FollowUpDays = 14;
            options.DefaultCheckList = os.CreateObject<DALMERO.Module.Models.CheckLists.CheckList>();
            var person = os.CreateObject<Client>();
            person.FirstName = "Ann";
            person.LastName = "Lee";
            os.CommitChanges();
            var stay = os.CreateObject<Stay>();
            stay.GenericPerson = person;
            // A new stay takes the options' default checklist, gets an injury annotation and
            // records the administrator as its creator.
            Assert.Same(options.DefaultCheckList, stay.CheckList);
            Assert.NotNull(stay.InjuryAnnotation);
            Assert.Equal(Admin(os), stay.CreatedBy);
            stay.AdmissionDate = new DateTime(2030, 1, 1, 20, 0, 0);
            var away = os.CreateObject<NightsAway>();
            away.DepartDateTime = new DateTime(2030, 1, 3, 18, 0, 0);
            away.ReturnDateTime = new DateTime(2030, 1, 5, 9, 0, 0);
            stay.NightsAway.Add(away);
            os.CommitChanges();
            // Leaving on the third at 18:00 and returning on the fifth at 9:00 spans two nights.
            Assert.Equal(2, stay.NumberOfNightsAway);
            Assert.StartsWith("Lee, Ann - ", stay.Name);
            stay.DischargeDate = new DateTime(2030, 2, 1, 10, 0, 0);
            // The follow-up is the discharge time plus FollowUpDays (14), keeping the same time of
            // day.
            Assert.Equal(new DateTime(2030, 2, 15, 10, 0, 0), stay.FollowupDate);
        }

        [Fact]
        public void IncidentIsDescribedByDateAndTypeAndOffersThePersonsSessionsNotYetTied()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var person = os.CreateObject<Client>();
            var tied = os.CreateObject<ActivitySession>();
            var free = os.CreateObject<ActivitySession>();
            os.CommitChanges();
            // Each assignment gives its session a person link for the client, and the earlier
            // incident takes the tied session's link.
            tied.Client = person;
            free.Client = person;
            var earlier = os.CreateObject<DALMERO.Module.Models.Incidents.Incident>();
            earlier.GenericPerson = person;
            earlier.GenericPerson_Activity.Add(tied.GenericPerson[0]);
            os.CommitChanges();
            var incident = os.CreateObject<DALMERO.Module.Models.Incidents.Incident>();
            incident.GenericPerson = person;
            incident.IncidentDate = new DateTime(2030, 3, 4);
            incident.IncidentType = Named<DALMERO.Module.Models.Incidents.IncidentType>(os, "Assault");
            // The description joins the default string form of IncidentDate with the type name.
            Assert.Equal(incident.IncidentDate + " - Assault", incident.Description);
            // Only this person's sessions that no other incident already holds are offered, and a
            // different person is offered none.
            Assert.Equal(new[] { free }, incident.AvailableGPActivities.Select(a => a.ActivitySession));
            incident.GenericPerson = os.CreateObject<Client>();
            Assert.Empty(incident.AvailableGPActivities);
        }

        [Fact]
        public void SmallRecordsTakeTheirDefaults()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var entry = os.CreateObject<DALMERO.Module.Models.CheckLists.CheckListEntry>();
            // A new checklist entry's creation time is now, and CompletedDate is filled once
            // Completed is set to true.
            Assert.True((DateTime.Now - entry.CreatedDate).TotalMinutes < 1);
            entry.Completed = true;
            var waiting = os.CreateObject<WaitingListEntry>();
            Assert.Equal(Admin(os), waiting.AssignedTo);
            var survey = os.CreateObject<Survey>();
            Assert.True((DateTime.Now - survey.SurveyDate).TotalMinutes < 1);
            var fired = 0;
            EventHandler count = (s, e) => fired++;
            // The options-updated event is static, so the counting handler is removed in finally;
            // saving a new external-app link must raise the event at least once.
            ApplicationOptions.ApplicationOptionsUpdated += count;
            try
            {
                var app2 = os.CreateObject<DALMERO.Module.Models.IntermediateObjects.ProgramOptionsExternalApps>();
                Assert.NotNull(app2.ExternalApplication);
                os.CommitChanges();
            }
            finally { ApplicationOptions.ApplicationOptionsUpdated -= count; }
            Assert.True(fired > 0);
            Assert.True((DateTime.Now - entry.CompletedDate).TotalMinutes < 1);
            Assert.NotNull(os.CreateObject<AdministrativeTime>().AdditionalFields);
        }

        [Fact]
        public void LookupNamesAreRequiredAndUnique()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            Named<StayType>(os, "Emergency");
            os.CommitChanges();
            var twin = Named<StayType>(os, "Emergency");
            // Validation for the Save context rejects a duplicate name and an empty name by
            // throwing ValidationException, and accepts a unique one.
            Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => DevExpress.Persistent.Validation.Validator.RuleSet.ValidateAll(os, new[] { twin }, "Save"));
            twin.Name = "";
            Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => DevExpress.Persistent.Validation.Validator.RuleSet.ValidateAll(os, new[] { twin }, "Save"));
            twin.Name = "Transitional";
            DevExpress.Persistent.Validation.Validator.RuleSet.ValidateAll(os, new[] { twin }, "Save");
        }

        [Fact]
        public void MainWindowNavigationListsTheCaseManagementScreens()
        {
            // Every listed type must appear among the navigation types.
            var types = Start().NavigationTypes.ToList();
            foreach (var type in new[] { typeof(GenericPerson), typeof(DALMERO.Module.Models.Calls.Call), typeof(Activity), typeof(Stay),
                typeof(DALMERO.Module.Models.Incidents.Incident), typeof(DALMERO.Module.Models.LegalServices.LegalService), typeof(HUDObject), typeof(ProgramOptions), typeof(Funder) })
                Assert.Contains(type, types);
        }

        // The scanner's page becomes a new attachment of the client whose attachments are shown.
        [Fact]
        public void ScannedDocumentIsAttachedToTheClientAsANewFileAttachment()
        {
            // A 40 by 30 JPEG in the temp folder whose path the environment variable carries to
            // the scan; the attachment's width of 40 shows this image was used, and the file is
            // deleted in finally.
            var image = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            using (var bitmap = new System.Drawing.Bitmap(40, 30)) bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Jpeg);
            Environment.SetEnvironmentVariable("WIA_SCANNER_IMAGE", image);
            // A Windows Forms timer ticks on the UI thread while a modal dialog runs its message
            // loop, so it can fill each modal form's text boxes with "Lease" and close it with OK.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                {
                    foreach (var box in form.Controls.OfType<System.Windows.Forms.TextBox>()) box.Text = "Lease";
                    form.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            };
            try
            {
                var app = Start();
                var os = app.CreateObjectSpace();
                var client = os.CreateObject<Client>();
                var detail = (DetailView)ShowSaved(app, os, client).View;
                var files = ShowNested(detail, "FileAttachments");
                var scan = (DevExpress.ExpressApp.Actions.SimpleAction)files.GetController<OmegaWebcamIntegration.ViewControllers.ScanDocumentVC>().Actions["actionImportFromScanner"];
                // The timer starts just before the scan, so it only answers dialogs the scan
                // opens.
                timer.Start();
                scan.DoExecute();
                var attachment = client.FileAttachments.Single();
                // The entered name plus the image's extension becomes the file name, and the
                // source is Scanner.
                Assert.Equal("Lease.jpg", attachment.FileName);
                Assert.Equal("Scanner", attachment.Source);
                Assert.Equal(40, attachment.Image.Width);
                os.CommitChanges();
                // The attachment exists before the commit, and exactly one is stored after it.
                Assert.Single(app.CreateObjectSpace().GetObject(client).FileAttachments);
            }
            finally
            {
                timer.Dispose();
                Environment.SetEnvironmentVariable("WIA_SCANNER_IMAGE", null);
                System.IO.File.Delete(image);
            }
        }

        /// <summary>
        /// Books one hour on a fixed day; GetObject brings the room into the given space, so
        /// bookings made in different spaces all point at the same stored room.
        /// </summary>
        static AdministrativeTime Booking(IObjectSpace os, RoomResource room, int hour, int minute = 0)
        {
            var booking = os.CreateObject<AdministrativeTime>();
            booking.StartOn = new DateTime(2030, 1, 7, hour, minute, 0);
            booking.EndOn = booking.StartOn.AddHours(1);
            booking.RoomResource.Add(os.GetObject(room));
            return booking;
        }

        [Fact]
        public void RoomConflictsIgnoreNoShowSessionsAndBookingsThatOnlyTouch()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // Room timeline: a no-show session from 10:00 to 11:00, then one-hour bookings at
            // 10:30, 11:30 and 12:30; 10:30 overlaps only the no-show and is accepted, 12:30
            // starts where 11:30 ends, and 12:00 overlaps both and is refused.
            var room = Named<RoomResource>(os, "Room 2");
            var session = os.CreateObject<ActivitySession>();
            session.StartOn = new DateTime(2030, 1, 7, 10, 0, 0);
            session.EndOn = session.StartOn.AddHours(1);
            session.NoShow = true;
            session.Room = room;
            os.CommitChanges();
            Booking(os, room, 10, 30);
            os.CommitChanges();
            Booking(os, room, 11, 30);
            os.CommitChanges();
            var other = app.CreateObjectSpace();
            Booking(other, room, 12, 30);
            other.CommitChanges();
            var clash = app.CreateObjectSpace();
            Booking(clash, room, 12, 0);
            Assert.Throws<InvalidOperationException>(() => clash.CommitChanges());
        }

        [Fact]
        public void StaffConflictsCountOnlyTheStaffMembersOwnActivities()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // A second staff member, whose activities must not count against the administrator.
            var colleague = os.CreateObject<Staff>();
            colleague.UserName = "colleague";
            var mine = os.CreateObject<Activity>();
            mine.StartOn = new DateTime(2030, 1, 8, 9, 0, 0);
            mine.EndOn = mine.StartOn.AddHours(1);
            mine.StaffMember = Admin(os);
            os.CommitChanges();
            var theirs = os.CreateObject<Activity>();
            theirs.StartOn = mine.StartOn;
            theirs.EndOn = mine.EndOn;
            theirs.StaffMember = colleague;
            // The colleague's activity at the same time and the administrator's 10:00–11:00
            // activity, which only touches the first, are both accepted.
            var next = os.CreateObject<Activity>();
            next.StartOn = mine.EndOn;
            next.EndOn = next.StartOn.AddHours(1);
            next.StaffMember = Admin(os);
            os.CommitChanges();
            var both = app.CreateObjectSpace().CreateObject<Activity>();
            both.StartOn = mine.StartOn.AddMinutes(30);
            both.EndOn = both.StartOn.AddHours(1);
            // 9:30–10:30 with the colleague as a resource overlaps the colleague's 9:00–10:00
            // activity, so the commit of the activity's session throws.
            Assert.Throws<InvalidOperationException>(() => { both.Resources.Add(both.Session.GetObjectByKey<Staff>(colleague.Oid)); both.Session.CommitChanges(); });
        }

        [Fact]
        public void AnOpenStayStartingTodayOrLaterConflictsWithAStayOfThatBedFromItsStart()
        {
            var os = Start().CreateObjectSpace();
            // For both today and a week ahead, a stay with no end that starts on a booked stay's
            // first day conflicts with it.
            foreach (var day in new[] { DateTime.Today, DateTime.Today.AddDays(7) })
            {
                // Ticks keep the bed names distinct between iterations, since lookup names must be
                // unique.
                var bed = Named<Bed>(os, "Bed " + day.Ticks);
                var booked = os.CreateObject<StayBed>();
                booked.Bed = bed;
                booked.StartDay = day;
                booked.EndDay = day.AddDays(3);
                os.CommitChanges();
                var open = os.CreateObject<StayBed>();
                open.Bed = bed;
                open.StartDay = day;
                Assert.Throws<InvalidOperationException>(() => os.CommitChanges());
                // Rollback discards the refused stay, so the next iteration's commit does not fail
                // on it again.
                os.Rollback();
            }
        }

        [Fact]
        public void AnOpenBedStayBlocksEveryLaterStayOfThatBedButNotOtherBeds()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var bed = Named<Bed>(os, "Bed 2");
            var open = os.CreateObject<StayBed>();
            open.Bed = bed;
            // An open stay started five days ago with no end; a stay of another bed is saved
            // alongside it without conflict.
            open.StartDay = DateTime.Today.AddDays(-5);
            var elsewhere = os.CreateObject<StayBed>();
            elsewhere.Bed = Named<Bed>(os, "Bed 3");
            elsewhere.StartDay = DateTime.Today.AddDays(-3);
            os.CommitChanges();
            var later = os.CreateObject<StayBed>();
            later.Bed = bed;
            // A later stay of the same bed that falls inside the open period is refused.
            later.StartDay = DateTime.Today.AddDays(-1);
            later.EndDay = DateTime.Today.AddDays(3);
            Assert.Throws<InvalidOperationException>(() => os.CommitChanges());
        }
    }
}
