/*
 * Xunit facts that drive the Windows program's application through its windows, actions and
 * editors, and check what the data store holds afterward. Most facts start a logged-on application
 * with Start, make objects in an object space, show a view with Show (imported from DALMEROTests),
 * run an action through DoExecute, and read the result back through a new object space, so only
 * committed data counts. A dialog opened during a call is answered by a Windows Forms timer that
 * polls for a visible modal form, as in AnswerMessageBoxes and the Manage Resources fact. Some
 * facts change static state, such as HideAddRemoveButtonsVC.ViewIds, and undo it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.HUDObjects;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Stays;
using DALMERO.Module.Win;
using DALMERO.Module.Win.ViewControllers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using OmegaScheduler.ViewControllers;
using OmegaScheduler.Win.Helpers;
using MilaRix.Models;
using OmegaDuplicateObjectWin.Models;
using OmegaFramework.Module.Win.Controls;
using OmegaFramework.Module.Win.PropertyEditors;
using Xunit;
using static Tests.DALMEROJobs.DALMEROTests;
using ListView = DevExpress.ExpressApp.ListView;
using View = DevExpress.ExpressApp.View;

namespace Tests.DALMEROWin
{
    /// <summary>
    /// Sharing the "Application" collection keeps xunit from running this class in parallel with
    /// other classes of that collection, which matters because facts here touch static lists and
    /// Application.OpenForms.
    /// </summary>
    [Collection("Application")]
    public class DALMEROWinTests
    {
        /// <summary>
        /// LogOnAs returns the application itself, so the chain yields a new logged-on instance on
        /// every call and no fact shares one.
        /// </summary>
        static ProgramApplication Start() => new ProgramApplication().LogOnAs();

        /// <summary>
        /// Changes the options object that ApplicationOptions.GetInstance gives for a new object
        /// space and commits it, so object spaces the fact creates later see the new value.
        /// </summary>
        static void SetOptions(XafApplication app, Action<ProgramOptions> set)
        {
            // A separate object space keeps the option change out of any object space the fact
            // will use.
            var os = app.CreateObjectSpace();
            set(ApplicationOptions.GetInstance<ProgramOptions>(os));
            // Without this commit the change would stay in this object space and no controller
            // would see it.
            os.CommitChanges();
        }

        /// <summary>Runs a call that shows message boxes, answering each with the given button; returns how many were shown.</summary>
        static int AnswerMessageBoxes(DialogResult answer, Action run)
        {
            // Counts the modal forms closed during run; a call that opens none returns 0.
            int shown = 0;
            // A Windows Forms timer ticks on the UI thread from the message loop, and the loop
            // that a modal form's ShowDialog pumps keeps raising Tick while run is blocked inside
            // it.
            using (var timer = new Timer { Interval = 30 })
            {
                // Each tick looks for one open modal form; ticks with none do nothing.
                timer.Tick += (s, e) =>
                {
                    // The main window is open but not modal, so only a dialog or message box
                    // matches.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (box == null) return;
                    // Each box answered adds one, so a call that asks twice returns 2.
                    shown++;
                    // Setting DialogResult on a modal form closes it and ends its ShowDialog with
                    // that result.
                    box.DialogResult = answer;
                };
                // Started before run, so a box shown at the first step of run is answered too.
                timer.Start();
                // Leaving the using block disposes the timer, so no later form is answered.
                run();
            }
            // The count is only final once run has returned.
            return shown;
        }

        // The program's application gets every module through the Windows module's required modules.
        [Fact]
        public void EveryModuleComesThroughTheWindowsModule()
        {
            // Built without logging on: only the module list and business types are read.
            var app = new ProgramApplication();
            // Module types are compared, not instances, since the Windows module's list names
            // types.
            var types = app.Modules.Select(m => m.GetType()).ToList();
            Assert.Contains(typeof(VeldeLorWindowsFormsModule), types);
            // A new VeldeLorWindowsFormsModule is built only to read its required types; each must
            // appear among the application's modules.
            Assert.All(new VeldeLorWindowsFormsModule().RequiredModuleTypes, required => Assert.Contains(required, types));
            // A business type from the framework's Windows module must be registered too, so that
            // module is loaded with its types.
            Assert.Contains(typeof(OmegaFramework.Module.Win.Models.InitialValue), app.BusinessTypes);
        }

        // The updater keeps one duplicate watcher on a person's first and last name, moved from Client to GenericPerson.
        [Fact]
        public void UpdaterWatchesPersonsForDuplicateNames()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            // Single also asserts that the update left exactly one watcher.
            var watcher = os.GetObjects<DuplicateWatcher>().Single();
            // Properties is a list of names, each followed by a semicolon.
            Assert.Equal((typeof(GenericPerson).FullName, "FirstName;LastName;"), (watcher.ClassType, watcher.Properties));
            // Setting the watcher back to Client and committing gives the updater something to
            // move again.
            watcher.ClassType = typeof(Client).FullName;
            os.CommitChanges();
            // A second update on the stored Client watcher must rewrite it to GenericPerson, read
            // here through a new object space.
            app.UpdateDatabase();
            Assert.Equal(typeof(GenericPerson).FullName, app.CreateObjectSpace().GetObjects<DuplicateWatcher>().Single().ClassType);
        }

        // A clinical note saved with no subject takes the first 50 characters of its note's text.
        [Fact]
        public void ClinicalNoteSubjectComesFromTheRichText()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var note = os.CreateObject<ClinicalNote>();
            var detail = app.CreateDetailView(os, note);
            var window = Show(app, detail);
            // The note's text is edited through its rich text control, as a user would, not
            // through the object.
            var editor = detail.GetItems<RichTextPropertyEditor>().Single(e => e.Id == "Note");
            ((RichEditWrapperControl)editor.Control).RichEdit.Text = new string('a', 40) + " and then some more words";
            // The subject is expected to be filled during this commit, while the view is shown.
            os.CommitChanges();
            Assert.Equal(new string('a', 40) + " and then ", app.CreateObjectSpace().GetObjects<ClinicalNote>().Single().Subject);
        }

        // Converting a call with no client makes a new client from the call and sets it as the call's client.
        [Fact]
        public void CallConvertsToANewClient()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var call = os.CreateObject<Call>();
            call.FirstName = "Ann"; call.LastName = "Lee";
            // Committed before showing, so the call is a stored object when the action runs.
            os.CommitChanges();
            var window = Show(app, app.CreateDetailView(os, call));
            var action = (SimpleAction)window.Actions.Single(a => a.Id == "actionConvertCallToClient");
            // Handles the popup the conversion opens: marks the event handled and executes the
            // dialog's Accept action, so the new client is confirmed without user input.
            app.ShowViewStrategy.ModalWindowShowing += (s, e) =>
            {
                e.Handled = true;
                e.Window.GetController<DialogController>().AcceptAction.DoExecute();
            };
            // The handler above runs inside this call.
            action.DoExecute();
            Assert.Equal(("Ann", "Lee"), (call.Client.FirstName, call.Client.LastName));
            // Single also asserts that exactly one client was stored.
            Assert.IsType<Client>(app.CreateObjectSpace().GetObjects<Client>().Single());
        }

        // A new activity session made with New from an activity's detail view, with one resource, gets it as its staff member.
        [Fact]
        public void NewSessionWithOneResourceGetsItAsStaffMember()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, os.CreateObject<Activity>()));
            // New on an activity's detail view offers one item per type it can make.
            var action = window.GetController<NewObjectViewController>().NewObjectAction;
            ActivitySession created = null;
            // Execute is raised once the new view exists, so its current object can be given a
            // resource before the check.
            action.Execute += (s, e) =>
            {
                created = (ActivitySession)e.ShowViewParameters.CreatedView.CurrentObject;
                // The Administrator staff member is looked up by UserName in the new object's own
                // session, so both belong to the same session.
                created.Resources.Add(created.Session.FindObject<Staff>(new BinaryOperator("UserName", "Administrator")));
            };
            // Picks the New item whose Data is the ActivitySession type; Single fails if there is
            // not exactly one.
            action.DoExecute(action.Items.Single(i => (Type)i.Data == typeof(ActivitySession)));
            // StaffMember is never set here; it must come from the one resource added above.
            Assert.Equal("Administrator", created.StaffMember.UserName);
        }

        /// <summary>Shows the activity calendar in the main window, as its navigation item does.</summary>
        static SchedulerListEditor ShowCalendar(XafApplication app)
        {
            // The main window must exist before a view can be shown in it.
            app.ShowMainWindow();
            ((Form)app.MainWindow.Template).Show();
            // The Activity list view, created as a root view, uses a SchedulerListEditor, which
            // the cast below requires.
            var view = app.CreateListView(app.CreateObjectSpace(), typeof(Activity), true);
            // A null source shows the view as a navigation item would, with no calling frame.
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), null);
            return (SchedulerListEditor)view.Editor;
        }

        // The calendar's view type, grouping and checked resources are stored when the program ends, and the next start
        // reads them back.
        [Fact]
        public void CalendarSettingsComeBackAfterARestart()
        {
            // A unique temporary file so runs do not share stored settings; the same path goes to
            // the second application below, which is how the settings reach the restart.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var app = new ProgramApplication(file).LogOnAs();
            var os = app.CreateObjectSpace();
            // A second staff member gives the resource list an entry to uncheck besides the
            // current user.
            var ann = os.CreateObject<Staff>();
            ann.UserName = "Ann";
            os.CommitChanges();
            var editor = ShowCalendar(app);
            // The resource list control holds exactly one CheckedListBox, one item per resource.
            var boxes = ResourceSchedulerHelper.GetResourceListControl(editor).Controls.OfType<CheckedListBox>().Single();
            // Finds the index of the item whose resource Id is Ann's Oid and unchecks it; if no
            // item matched, FindIndex gives -1 and SetItemChecked throws.
            boxes.SetItemChecked(boxes.Items.Cast<CheckedListBoxItem>().ToList().FindIndex(i => Equals(((ResourceCheckedListBoxItem)i.Value).Resource.Id, ann.Oid)), false);
            editor.SchedulerControl.ActiveViewType = SchedulerViewType.WorkWeek;
            editor.SchedulerControl.GroupType = SchedulerGroupType.None;
            // Ending the program is what stores the view type, grouping and checked resources to
            // the file.
            app.Exit();
            // A new application on the same file stands for the next start.
            var scheduler = ShowCalendar(new ProgramApplication(file).LogOnAs()).SchedulerControl;
            Assert.Equal((SchedulerViewType.WorkWeek, SchedulerGroupType.None), (scheduler.ActiveViewType, scheduler.GroupType));
            // The current user's resource stays visible while Ann's stays hidden, so visibility is
            // restored for each resource, not for all.
            Assert.Equal((true, false), (scheduler.Storage.Resources.GetResourceById(SecuritySystem.CurrentUserId).Visible, scheduler.Storage.Resources.GetResourceById(ann.Oid).Visible));
            System.IO.File.Delete(file);
        }

        // From the calendar: a double click on an empty slot in a staff member's column makes a session at that slot for
        // that staff member.
        [Fact]
        public void DoubleClickOnAnEmptySlotMakesASessionThereForItsStaffMember()
        {
            var app = Start();
            // The scheduler shows its slots in one DataGridView: a time column first, then a
            // column per resource.
            var grid = ShowCalendar(app).SchedulerControl.Controls.OfType<DataGridView>().Single();
            // The time column holds text formatted with "g" (short date and time in the current
            // culture), so the row is found by formatting today at 9:00 the same way.
            int row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == DateTime.Today.AddHours(9).ToString("g")).Index;
            // The Administrator column is found by its header text.
            grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Administrator").Index, row];
            // OnCellDoubleClick is protected, so reflection calls it to raise CellDoubleClick as a
            // real double click would.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, row) });
            // The new session is shown in the main window, so it is read from there.
            var session = (ActivitySession)app.MainWindow.View.CurrentObject;
            // The session must start at the slot's time, have a Duration of 30 and hold the
            // column's staff member as its one resource.
            Assert.Equal((DateTime.Today.AddHours(9), 30, "Administrator"), (session.StartOn, session.Duration, session.Resources.Single().UserName));
        }

        // Manage Resources on the calendar opens a popup that lists the resources, the staff members.
        [Fact]
        public void ManageResourcesListsTheStaffMembers()
        {
            var app = Start();
            ShowCalendar(app);
            var listed = new List<string>();
            // The action opens a modal popup, so its grids can only be read from a timer tick
            // while it is open.
            using (var timer = new Timer { Interval = 30 })
            {
                timer.Tick += (s, e) =>
                {
                    var popup = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (popup == null) return;
                    // Collects the text of every cell in every grid found in the popup's controls,
                    // since the resource names may be in any column.
                    listed.AddRange(Tests.DorriTiaJobs.DorriTiaTests.Descendants(popup).OfType<DataGridView>().SelectMany(g => g.Rows.Cast<DataGridViewRow>())
                        .SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(c => Convert.ToString(c.Value)));
                    // Closing the popup ends its modal loop, so the action's call returns.
                    popup.Close();
                };
                timer.Start();
                // Runs inside the using block so the timer is still ticking while the popup is
                // open.
                app.MainWindow.GetController<ManageResourcesVC>().ManageResourcesAction.DoExecute();
            }
            Assert.Contains("Administrator", listed);
        }

        // Two children made on the client's Family Members list; a stay made by New on its Stays list is copied to each child on its
        // first save only; the action copies it again.
        [Fact]
        public void StayIsCopiedToTheClientsChildren()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            // ShowSaved shows the client after saving it, so the nested lists work on a stored
            // client.
            var window = ShowSaved(app, os, client);
            var detail = (DetailView)window.View;
            // The FamilyMembers list's New action offers one item per type; the Child item is
            // picked below.
            var family = ShowNested(detail, "FamilyMembers").GetController<NewObjectViewController>().NewObjectAction;
            // For each name, the first lambda fills in and accepts the popup that the second
            // lambda's New opens, so each pass makes one child.
            foreach (var name in new[] { "Ann", "Bea" })
                WithPopup(app, popup => { ((Child)popup.View.CurrentObject).FirstName = name; popup.GetController<DialogController>().AcceptAction.DoExecute(); },
                    () => family.DoExecute(family.Items.First(i => (Type)i.Data == typeof(Child))));
            var newAction = ShowNested(detail, "Stays").GetController<NewObjectViewController>().NewObjectAction;
            // Accepting the new stay's popup must show exactly one box, answered Yes.
            WithPopup(app, popup => Assert.Equal(1, AnswerMessageBoxes(DialogResult.Yes, popup.GetController<DialogController>().AcceptAction.DoExecute)),
                () => newAction.DoExecute(newAction.Items.First(i => (Type)i.Data == typeof(Stay))));
            // Saving the client stores the stay and the copies made when it was first saved.
            window.GetController<ModificationsController>().SaveAction.DoExecute();
            var stay = app.CreateObjectSpace().GetObject(client).Stays.Single();
            // Each child's one stay points back to the client's stay through MasterStay.
            Assert.All(app.CreateObjectSpace().GetObjects<Child>(), c => Assert.Equal(stay.Oid, c.Stays.Single().MasterStay.Oid));
            var stayWindow = Show(app, app.CreateDetailView(os, os.GetObject(stay)));
            // Running the copy action once shows two boxes here, both answered Yes.
            Assert.Equal(2, AnswerMessageBoxes(DialogResult.Yes, ((SimpleAction)stayWindow.Actions.Single(a => a.Id == "actionCopyStayToChildren")).DoExecute));
            os.CommitChanges();
            // After the action each child has two stays: the first copy and the new one.
            Assert.All(app.CreateObjectSpace().GetObjects<Child>(), c => Assert.Equal(2, c.Stays.Count));
        }

        // A new stay saved in its own window is copied to the client's child, and that save stores the copy.
        [Fact]
        public void CopyOfANewStayIsStoredByItsSave()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var stay = os.CreateObject<Stay>();
            stay.GenericPerson = os.CreateObject<Client>();
            // The child's FamilyHead is the stay's person, which is what links the child to the
            // stay.
            os.CreateObject<Child>().FamilyHead = stay.GenericPerson;
            var window = Show(app, app.CreateDetailView(os, stay));
            // The save shows one box, answered Yes, and the copy must be stored by that same save.
            Assert.Equal(1, AnswerMessageBoxes(DialogResult.Yes, window.GetController<ModificationsController>().SaveAction.DoExecute));
            Assert.Equal(stay.Oid, app.CreateObjectSpace().GetObjects<Child>().Single().Stays.Single().MasterStay.Oid);
        }

        // Opening a HUD record turns the mouse wheel off on its date, enum and integer editors.
        [Fact]
        public void HUDRecordEditorsIgnoreTheMouseWheel()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var detail = app.CreateDetailView(os, os.CreateObject<HUDObject>());
            Show(app, detail);
            // Collects AllowMouseWheel from every date, integer and enum editor of the shown view.
            var wheels = detail.GetItems<DatePropertyEditor>().Select(e => e.Control.Properties.AllowMouseWheel)
                .Concat(detail.GetItems<IntegerPropertyEditor>().Select(e => e.Control.Properties.AllowMouseWheel))
                .Concat(detail.GetItems<EnumPropertyEditor>().Select(e => e.Control.Properties.AllowMouseWheel)).ToList();
            // Requiring more than two values keeps the next check from passing on an empty list.
            Assert.True(wheels.Count > 2);
            Assert.DoesNotContain(true, wheels);
        }

        // Opening a person barred from admission warns once.
        [Fact]
        public void BarredPersonOpensWithAWarning()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            // Three days ahead is still barred, so opening the client shows one box.
            client.DoNotAdmitUntil = DateTime.Now.AddDays(3);
            Assert.Equal(1, AnswerMessageBoxes(DialogResult.OK, () => Show(app, app.CreateDetailView(os, client))));
            // Three days back is past the date, so a new view of the same client shows none.
            client.DoNotAdmitUntil = DateTime.Now.AddDays(-3);
            Assert.Equal(0, AnswerMessageBoxes(DialogResult.OK, () => Show(app, app.CreateDetailView(os, client))));
        }

        // A client's address, an owned object (ExpandObjectMembers.Never), is typed inline in the client's screen and stored by its Save.
        [Fact]
        public void ClientsAddressIsTypedInlineAndSavedWithTheClient()
        {
            var app = Start();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            os.CommitChanges();
            // TargetWindow.Current replaces the main window's view, so its controls are found on
            // the main form.
            app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(os, client)) { TargetWindow = TargetWindow.Current }, new ShowViewSource(app.MainWindow, null));
            var form = (Form)app.MainWindow.Template;
            // Finds the control named Address, then the ZipCode control inside it, and types into
            // it as a user would.
            form.Controls.Find("Address", true).Single().Controls.Find("ZipCode", true).Single().Text = "K1A 0B1";
            // Clicks the Save item found on the main form's tool strips, as the user would.
            form.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Find("Save", false)).Single().PerformClick();
            // A new object space shows the zip code was stored with the client.
            Assert.Equal("K1A 0B1", app.CreateObjectSpace().GetObject(client).Address.ZipCode);
        }

        // A view listed in HideAddRemoveButtonsVC.ViewIds has no Link and Unlink.
        [Fact]
        public void ListedViewsHaveNoLinkOrUnlink()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var detail = app.CreateDetailView(os, os.CreateObject<Client>());
            // A collection source over the client's ClinicalNotes member, as its nested list would
            // use.
            var source = new PropertyCollectionSource(os, typeof(Client), detail.CurrentObject, detail.ObjectTypeInfo.FindMember("ClinicalNotes"));
            // ViewIds is static, so the id added here stays for every later fact until cleared.
            HideAddRemoveButtonsVC.ViewIds.Add("Client_ClinicalNotes_ListView");
            try
            {
                var window = Show(app, app.CreateListView("Client_ClinicalNotes_ListView", source, false));
                // With the id listed, both Link and Unlink must be inactive on the list.
                Assert.False(window.GetController<LinkUnlinkController>().UnlinkAction.Active);
                Assert.False(window.GetController<LinkUnlinkController>().LinkAction.Active);
            }
            finally { HideAddRemoveButtonsVC.ViewIds.Clear(); }
        }
        // On the calendar, asking to edit an empty slot in place opens a new activity session instead.
        [Fact]
        public void EmptySlotOpensANewActivitySession()
        {
            var app = Start();
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(Activity), true);
            var window = Show(app, list);
            View created = null;
            // Executed gives the view the New action created, whatever window shows it.
            window.GetController<NewObjectViewController>().NewObjectAction.Executed += (s, e) => created = e.ShowViewParameters.CreatedView;
            var scheduler = ((SchedulerListEditor)list.Editor).SchedulerControl;
            var grid = scheduler.Controls.OfType<DataGridView>().Single();
            // The cell at column 1, row 20 of the scheduler's grid.
            grid.CurrentCell = grid[1, 20];
            // The protected OnCellDoubleClick is raised through reflection, as in the double-click
            // fact above.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 20) });
            Assert.IsType<ActivitySession>(created.CurrentObject);
        }

        // A staff member who may edit only their own schedule can edit an activity they are booked on, not another.
        [Fact]
        public void RestrictedStaffEditOnlyTheirOwnActivities()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var admin = os.FindObject<Staff>(new BinaryOperator("UserName", "Administrator"));
            // Limits the Administrator to their own schedule; committed below with the sessions.
            admin.AllowEditOwnScheduleOnly = true;
            var other = os.CreateObject<Staff>();
            other.UserName = "bsmith";
            var own = os.CreateObject<ActivitySession>();
            own.Resources.Add(admin);
            var foreign = os.CreateObject<ActivitySession>();
            foreign.Resources.Add(other);
            os.CommitChanges();
            // Both views use the same object space; only the booked staff member decides whether
            // editing is allowed.
            Assert.True(Show(app, app.CreateDetailView(os, own)).View.AllowEdit);
            Assert.False(Show(app, app.CreateDetailView(os, foreign)).View.AllowEdit);
        }

        // With one person per activity, saving a session of two clients asks; OK splits it, Cancel stops the save.
        [Fact]
        public void SavingAGroupSessionAsksToSplitIt()
        {
            var app = Start();
            // Turns on the one-person-per-activity option before any session exists.
            SetOptions(app, o => o.AllowOnlyOnePersonPerActivity = true);
            var os = app.CreateObjectSpace();
            var session = os.CreateObject<ActivitySession>();
            // Client is set once for each of two new clients; the checks below expect the save to
            // end with two sessions of one person each.
            foreach (var name in new[] { "Ann", "Bea" }) { var c = os.CreateObject<Client>(); c.FirstName = name; session.Client = c; }
            // The view is shown so that its controllers see the commit that follows.
            Show(app, app.CreateDetailView(os, session));
            // The commit triggers the question; its answer is recorded in app.Messages.
            os.CommitChanges();
            // The split sessions are checked as they are stored: their missing session type is listed as information.
            Assert.Collection(app.Messages, m => Assert.StartsWith("Only one person", m), m => Assert.StartsWith("Data validation information:", m));
            Assert.Equal(2, app.CreateObjectSpace().GetObjects<ActivitySession>().Count);
            // Each stored session holds exactly one person.
            Assert.All(app.CreateObjectSpace().GetObjects<ActivitySession>(), s => Assert.Single(s.GenericPerson));
        }

        // With one person per activity, saving from a session list with no current session stores the change.
        [Fact]
        public void SavingASessionListWithNoCurrentSessionWorks()
        {
            var app = Start();
            SetOptions(app, o => o.AllowOnlyOnePersonPerActivity = true);
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(ActivitySession), true);
            Show(app, list);
            // The new session is made in the list's own object space, and no current session is
            // selected.
            list.ObjectSpace.CreateObject<ActivitySession>();
            list.ObjectSpace.CommitChanges();
            Assert.Single(app.CreateObjectSpace().GetObjects<ActivitySession>());
        }

        // Navigating to the calls opens a new call as well.
        [Fact]
        public void NavigatingToCallsOpensANewCall()
        {
            var app = Start();
            var main = app.ShowMainWindow();
            var navigation = main.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            // Picks the navigation item whose Data is the Call type.
            navigation.DoExecute(navigation.Items.Single(i => (Type)i.Data == typeof(Call)));
            Assert.IsType<Call>(main.View.CurrentObject);
            // The opened call is new, not yet stored.
            Assert.True(main.View.ObjectSpace.IsNewObject(main.View.CurrentObject));
        }

        // New on a client's (read-only) list of activities, then New on the activity it opens, each make an activity of
        // that client with its own new session.
        [Fact]
        public void NewPersonActivityGetsItsOwnSessionForTheSameClient()
        {
            var app = Start();
            var main = app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            os.CommitChanges();
            // A collection source over the client's ActivitySessions member, as its nested list
            // would use.
            var source = new PropertyCollectionSource(os, typeof(Client), client, app.CreateDetailView(os, client).ObjectTypeInfo.FindMember("ActivitySessions"));
            var list = Show(app, app.CreateListView("Client_ActivitySessions_ListView", source, false));
            // A null item makes New use the list's default type.
            list.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            // The activity opened in the main window is committed there, then the list's object
            // space too.
            main.View.ObjectSpace.CommitChanges();
            os.CommitChanges();
            // New on the activity now shown in the main window must open another new object.
            main.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            Assert.True(main.View.ObjectSpace.IsNewObject(main.View.CurrentObject));
            main.View.ObjectSpace.CommitChanges();
            var activities = app.CreateObjectSpace().GetObject(client).ActivitySessions;
            Assert.All(activities, a => Assert.NotNull(a.ActivitySession));
            // Both activities hold a session, and the two sessions differ.
            Assert.Equal(2, activities.Select(a => a.ActivitySession).Distinct().Count());
        }

        // A client's list of activities shown again in its frame still makes one activity per New.
        [Fact]
        public void NewOnAListShownAgainMakesOneActivity()
        {
            var app = Start();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var client = os.CreateObject<Client>();
            os.CommitChanges();
            var member = app.CreateDetailView(os, client).ObjectTypeInfo.FindMember("ActivitySessions");
            // Each call builds a fresh list view over the same member and client.
            Func<ListView> list = () => app.CreateListView("Client_ActivitySessions_ListView", new PropertyCollectionSource(os, typeof(Client), client, member), false);
            var window = Show(app, list());
            // SetView replaces the view in the same frame, which is the case checked here.
            window.SetView(list());
            int shown = 0;
            // Subscribed after SetView, so only the detail views that New creates are counted.
            app.DetailViewCreating += (s, e) => shown++;
            window.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            // One New must create exactly one detail view.
            Assert.Equal(1, shown);
        }

        // Picking a collection type that the record's stay already has is refused and the editor goes back.
        [Fact]
        public void SecondEntryRecordOfAStayIsRefused()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var stay = os.CreateObject<Stay>();
            var entry = os.CreateObject<HUDObject>();
            // The stay already has a ProjectEntry record; the record opened below is a
            // ProjectFollowUp of the same stay.
            entry.Stay = stay; entry.CollectionType = CollectionType.ProjectEntry;
            var followUp = os.CreateObject<HUDObject>();
            followUp.Stay = stay; followUp.CollectionType = CollectionType.ProjectFollowUp;
            var detail = app.CreateDetailView(os, followUp);
            Show(app, detail);
            var editor = detail.GetItems<EnumPropertyEditor>().Single(e => e.PropertyName == "CollectionType");
            // Picking ProjectEntry in the editor throws a UserFriendlyException.
            Assert.Throws<UserFriendlyException>(() => editor.Control.EditValue = CollectionType.ProjectEntry);
            // After the refusal the editor shows the old value again and the object keeps it.
            Assert.Equal(CollectionType.ProjectFollowUp, editor.Control.EditValue);
            Assert.Equal(CollectionType.ProjectFollowUp, followUp.CollectionType);
        }
    }
}
