/*
 * Tests the questionnaire module against a running ProgramApplication: field sets with their
 * ordered details, the stored defaults of each field kind, answer sheets built by
 * ResponseSetGenerator.PopulateResponseSet, shortcuts, additional-info mappings and the module's
 * update scripts. Most tests build data in one object space, commit it, then read it back through
 * a fresh object space, so the assertions see what was stored rather than objects still held in
 * memory. Show, CreateFieldSet and CreateShortcut are shared helpers; the Windows tests import
 * them with using static. Tests that open views or run the New action call LogOnAs first, and the
 * pure data tests skip it.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using LandaTec.Module.Models.FieldShortcuts;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.ResponseSets.ResponseTypes;
using LandaTec.Module.Utils;
using MilaRix.Models;
using Xunit;

namespace Tests.LandaTecJobs
{
    /// <summary>A record that asks for a field set when created, as the program's forms do.</summary>
    public class TestForm : BaseObject, IRequireFieldSetSource, ISupportAdditionalInfo
    {
        public TestForm(Session session) : base(session) { }
        /// <summary>
        /// Both sheets are stored through GetPropertyValue and SetPropertyValue keyed by name, so
        /// each string must match its property name. Tests assign Responses by hand, while
        /// AdditionalInfo is expected to be filled once the record is shown in a detail view.
        /// </summary>
        public ResponseSet Responses { get => GetPropertyValue<ResponseSet>("Responses"); set => SetPropertyValue("Responses", value); }
        public ResponseSet AdditionalInfo { get => GetPropertyValue<ResponseSet>("AdditionalInfo"); set => SetPropertyValue("AdditionalInfo", value); }
    }

    public class LandaTecTests
    {
        internal static Window Show(XafApplication app, View view, TemplateContext context = null)
        {
            // The window is made with no explicit controller list and not as the main window.
            // Setting the view afterwards lets tests reach the controllers bound to that view
            // through GetController.
            var window = app.CreateWindow(context ?? TemplateContext.View, null, false);
            window.SetView(view);
            return window;
        }

        /// <summary>A field set "Intake" with a text question (required), a decimal and a date (current date) question.</summary>
        internal static FieldSet CreateFieldSet(IObjectSpace os)
        {
            // Nothing here is committed; the caller decides when to save, so the same helper
            // serves tests that preview, validate or persist the set.
            var set = os.CreateObject<FieldSet>();
            set.Name = "Intake";
            var name = os.CreateObject<Field>();
            name.Text = "Name";
            var income = os.CreateObject<FieldDecimal>();
            income.Text = "Income";
            var seen = os.CreateObject<FieldDateTime>();
            seen.Text = "Seen on";
            seen.SetCurrentDate = true;
            // The details are made in the order Name, Income, Seen on, and the tests expect their
            // Order values 10, 20, 30 to follow that creation order.
            foreach (var field in new Field[] { name, income, seen })
            {
                var details = os.CreateObject<FieldDetails>();
                details.Field = field;
                details.FieldSet = set;
                // Only the "Name" question is required, which later tests use to make a sheet
                // invalid until Name is answered or hidden.
                details.Required = field == name;
            }
            return set;
        }

        /// <summary>A shortcut of the set's field (by default "Name") answered "Ann" that shows another field ("Income").</summary>
        internal static void CreateShortcut(IObjectSpace os, FieldSet set, string field = "Name", string answer = "Ann", string shows = "Income")
        {
            var shortcut = os.CreateObject<FieldShortcut>();
            shortcut.FieldSet = set;
            // Single throws unless exactly one detail has that text, so question texts within a
            // set must be unique for this helper to work.
            shortcut.FieldDetails = set.FieldDetails.Single(d => d.Field.Text == field);
            shortcut.FieldResponseValue = answer;
            // This detail is the one the shortcut reveals; it sees the shortcut back through
            // LinkedFieldShortcuts, as ShortcutLinksAnAnswerToTheFieldsItShows checks.
            shortcut.FieldDetailShortcuts.Add(set.FieldDetails.Single(d => d.Field.Text == shows));
        }

        // New offers Field but none of its kinds, nor FieldDetails.
        [Fact]
        public void NewOffersFieldButNotItsKindsNorDetails()
        {
            var app = new ProgramApplication().LogOnAs();
            var window = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(Field), true));
            // The New action's items carry the creatable types in Data, so comparing Data values
            // compares the offered types.
            var items = window.GetController<NewObjectViewController>().NewObjectAction.Items.Select(i => i.Data).ToList();
            // Only Field itself is offered; subclasses such as FieldDecimal must not show up as
            // separate New choices.
            Assert.Equal(new object[] { typeof(Field) }, items);
            window = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(FieldDetails), true));
            // The FieldDetails list offers no New item at all.
            Assert.Empty(window.GetController<NewObjectViewController>().NewObjectAction.Items);
        }

        // The module's update scripts run once at the start and are logged as done.
        [Fact]
        public void UpdateScriptsRunOnceAtTheStart()
        {
            // There is no LogOnAs here, so only constructing the application has to run the
            // scripts and log them.
            var app = new ProgramApplication();
            var log = app.CreateObjectSpace().GetObjects<AutomaticUpdateScript>();
            // The ids come from fresh instances of the update classes, so the test follows
            // whatever ids those classes declare.
            foreach (var id in new[] { new LandaTec.Module.Updates.UpdateFieldNameSize().UpdateID, new LandaTec.Module.Updates.DeleteFieldSetOptionsCodeUpdate().UpdateID })
                Assert.Null(log.Single(s => s.UpdateID == id).Result);
        }

        // The scripts also run at a start under a culture with other month names and calendar.
        [Fact]
        public void UpdateScriptsRunUnderAnotherCulture()
        {
            // The thread culture is saved so it can be restored, because the other tests that run
            // on this thread depend on it.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ar-SA");
            // The same checks run again under the switched culture, and finally puts the original
            // culture back even when they fail.
            try { UpdateScriptsRunOnceAtTheStart(); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        // Details are ordered by tens, saving drops the preview answer sheet, required texts and unique categories.
        [Fact]
        public void FieldSetSavesItsDetailsInOrder()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            // The orders are sorted before comparing because the collection's own order is not
            // relied on.
            Assert.Equal(new[] { 10, 20, 30 }, set.FieldDetails.Select(d => d.Order).OrderBy(o => o));
            Assert.True(set.FieldDetails.All(d => d.VisibleByDefault));
            ResponseSet preview = null;
            // With a null ref the generator creates a new sheet; the set is passed both as the
            // attached object and as the field set, giving a preview sheet.
            ResponseSetGenerator.PopulateResponseSet(set, set, ref preview);
            set.ResponseSet = preview;
            os.CommitChanges();
            // After commit no ResponseSet exists in storage, so saving the set must have dropped
            // the preview attached at the line above.
            Assert.Empty(app.CreateObjectSpace().GetObjects<ResponseSet>());

            var fieldSpace = app.CreateObjectSpace();
            var view = app.CreateDetailView(fieldSpace, fieldSpace.CreateObject<Field>());
            Show(app, view);
            // A new Field without Text is expected to fail validation on commit.
            Assert.Throws<ValidationException>(() => view.ObjectSpace.CommitChanges());
            // The rollback discards the invalid field so that it does not make the later category
            // commits throw as well.
            view.ObjectSpace.Rollback();
            var category = view.ObjectSpace.CreateObject<FieldSetCategory>();
            category.Name = "Intake";
            view.ObjectSpace.CommitChanges();
            view.ObjectSpace.CreateObject<FieldSetCategory>().Name = "Intake";
            // A second category with the same name "Intake" is expected to be rejected.
            Assert.Throws<ValidationException>(() => view.ObjectSpace.CommitChanges());
        }

        // Each kind of field starts with its own defaults, which are stored.
        [Fact]
        public void FieldKindsStartWithTheirDefaults()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            // Each field gets only a Text, so the stored values checked below are the kind's own
            // defaults.
            os.CreateObject<FieldDecimal>().Text = "d";
            os.CreateObject<FieldInteger>().Text = "i";
            os.CreateObject<FieldLikert>().Text = "l";
            var list = os.CreateObject<FieldDropDown>();
            list.Text = "c";
            // The options are added with the higher Order first (Often 20, then Never 10) so the
            // read-back shows they come back sorted by Order: Never, Often.
            foreach (var (name, order) in new[] { ("Often", 20), ("Never", 10) })
            {
                var option = os.CreateObject<FieldDropDownResponseOption>();
                option.Name = name;
                option.Order = order;
                list.Options.Add(option);
            }
            os.CommitChanges();
            var again = app.CreateObjectSpace();
            Assert.Equal("N2", again.GetObjects<FieldDecimal>().Single().FormatString);
            Assert.Equal("N0", again.GetObjects<FieldInteger>().Single().FormatString);
            Assert.Equal(4, again.GetObjects<FieldLikert>().Single().NumberOfOptions);
            Assert.Equal(new[] { "Never", "Often" }, again.GetObjects<FieldDropDown>().Single().Options.Select(o => o.Name));
        }

        // Typed answers are kept as text; a set saves only when its visible required answers are given.
        [Fact]
        public void AnswersAreTextAndRequiredOnesMustBeGiven()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            os.CommitChanges();
            var formSpace = app.CreateObjectSpace();
            // The form is created inside a shown detail view so the view's controllers run, as
            // they do for a real form.
            var view = app.CreateDetailView(formSpace, formSpace.CreateObject<TestForm>());
            Show(app, view);
            var form = (TestForm)view.CurrentObject;
            ResponseSet responses = null;
            // The set was committed in another object space, so GetObject brings it into the
            // form's space before the sheet is built.
            ResponseSetGenerator.PopulateResponseSet(form, view.ObjectSpace.GetObject(set), ref responses);
            form.Responses = responses;
            var income = responses.Response.OfType<ResponseDecimal>().Single();
            // The decimal answer is kept as text, and the next line checks that 1234.5 survives
            // the trip back to a decimal.
            income.AnswerValue = 1234.5m;
            Assert.Equal(1234.5m, income.AnswerValue);
            // Name is required and visible but unanswered, so the sheet is invalid and committing
            // it throws.
            Assert.False(responses.Valid);
            Assert.Throws<ValidationException>(() => view.ObjectSpace.CommitChanges());
            // Visible is indexed by the "Default" key; hiding the required Name answer removes it
            // from the required check.
            responses.Response.Single(r => r.FieldText == "Name").Visible["Default"] = false;
            Assert.True(responses.Valid);
            // Name is made visible again and answered, so the commit now succeeds because of the
            // answer and not because Name is hidden.
            responses.Response.Single(r => r.FieldText == "Name").Visible["Default"] = true;
            responses.Response.Single(r => r.FieldText == "Name").Answer = "Ann";
            view.ObjectSpace.CommitChanges();
            var stored = app.CreateObjectSpace().GetObjects<ResponseDecimal>().Single();
            Assert.Equal(1234.5m, stored.AnswerValue);
            // Visible is read back as an object and cast, and it must have been stored as true.
            Assert.True((bool)stored.Visible);
        }

        // A shortcut names the answer of one field that shows a set of others.
        [Fact]
        public void ShortcutLinksAnAnswerToTheFieldsItShows()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            CreateShortcut(os, set);
            os.CommitChanges();
            var income = app.CreateObjectSpace().GetObjects<FieldDetails>().Single(d => d.Field.Text == "Income");
            // The shortcut is reached from the Income detail it shows, through
            // LinkedFieldShortcuts after a reload, along with its answer and owning set.
            Assert.Equal("Ann", income.LinkedFieldShortcuts.Single().FieldResponseValue);
            Assert.Equal("Intake", income.LinkedFieldShortcuts.Single().FieldSet.Name);
        }

        // An additional-info row maps a business type to its field set.
        [Fact]
        public void AdditionalInfoFieldSetMapsATypeToItsFieldSet()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var row = os.CreateObject<AdditionalInfoFieldSet>();
            row.AttachedTo = typeof(TestForm);
            row.FieldSet = CreateFieldSet(os);
            os.CommitChanges();
            // The lookup matches the stored "typeName" member against the type's full name, which
            // AttachedTo is read back from.
            var found = app.CreateObjectSpace().FindObject<AdditionalInfoFieldSet>(new BinaryOperator("typeName", typeof(TestForm).FullName));
            Assert.Equal(typeof(TestForm), found.AttachedTo);
            Assert.Equal("Intake", found.FieldSet.Name);
        }

        // A new sheet has one answer per question in order, dates answered today; regenerating keeps the answers given.
        [Fact]
        public void AnswerSheetIsGeneratedAndRegeneratedKeepingAnswers()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            var form = os.CreateObject<TestForm>();
            ResponseSet responses = null;
            ResponseSetGenerator.PopulateResponseSet(form, set, ref responses);
            // There is one answer per question, in detail order.
            Assert.Equal(new[] { "Name", "Income", "Seen on" }, responses.Response.Select(r => r.FieldText));
            Assert.Equal(form.Oid, responses.AttachedObjectOid);
            // Only the date part is compared, because the Seen on answer is expected to carry
            // today's date with any time of day.
            Assert.Equal(DateTime.Today, ((ResponseDateTime)responses.Response[2]).AnswerValue.Date);
            responses.Response[0].Answer = "Ann";
            form.Responses = responses;
            os.CommitChanges();

            var again = app.CreateObjectSpace();
            var stored = again.GetObject(form).Responses;
            // The stored sheet is passed by ref so the generator can update it in place instead of
            // creating a new one.
            var sameSet = stored;
            ResponseSetGenerator.PopulateResponseSet(again.GetObject(form), again.GetObject(set), ref sameSet);
            again.CommitChanges();
            // Assert.Same proves regeneration kept the existing sheet object rather than replacing
            // it.
            Assert.Same(stored, sameSet);
            var answers = app.CreateObjectSpace().GetObject(form).Responses.Response;
            // Regenerating a sheet that already has every question must not add duplicate answers,
            // so the count stays 3 and Name keeps "Ann".
            Assert.Equal(3, answers.Count);
            Assert.Equal("Ann", answers.Single(r => r.FieldText == "Name").Answer);
        }

        // New on a record that needs a field set asks for one and fills in its answer sheet.
        [Fact]
        public void NewAsksForAFieldSetAndFillsTheAnswers()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            CreateFieldSet(os);
            os.CommitChanges();
            // TestForm's class node is looked up in the application model before any view of it is
            // made.
            app.Model.BOModel.GetClass(typeof(TestForm));
            var window = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(TestForm), true));
            var newAction = window.GetController<NewObjectViewController>().NewObjectAction;
            View created = null;
            // The handler takes over every modal window; Handled stops it from really showing, and
            // when the window holds a list it picks the single committed field set and accepts the
            // dialog.
            EventHandler<ShownWindowEventArgs> pick = (s, e) =>
            {
                e.Handled = true;
                if (e.Window.View is ListView list)
                {
                    list.CurrentObject = list.CollectionSource.Collection.Cast<FieldSet>().Single();
                    e.Window.GetController<DialogController>().AcceptAction.DoExecute();
                }
            };
            // The created detail view is captured from the action's ShowViewParameters, because
            // the action does not return it.
            newAction.Executed += (s, e) => created = e.ShowViewParameters.CreatedView;
            app.ShowViewStrategy.ModalWindowShowing += pick;
            // The handler is removed in finally, so a failing run leaves no interceptor behind on
            // the application.
            try { newAction.DoExecute(newAction.Items[0]); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= pick; }
            var form = (TestForm)created.CurrentObject;
            // The picked set has three questions, so the new record's sheet must have three
            // answers tied to it both by Oid and by object.
            Assert.Equal(3, form.Responses.Response.Count);
            Assert.Equal(form.Oid, form.Responses.AttachedObjectOid);
            Assert.Same(form, form.Responses.AttachedObject);
        }
    }
}
