/*
 * Exercises the query and report module end to end through the program's application. Each test
 * logs on through Queries.App, which adds three staff users, then builds query definitions,
 * results, filters and reports in an object space. It then checks criteria building, result
 * calculation, view binding, controller actions and the spreadsheet QUERYRESULT function against
 * counts and strings. The Queries helpers cover the recurring steps: defining a committed
 * definition with a Count result, showing views, finding actions by id and answering modal popups.
 * CustomCriteriaParametersHelper.Instance is shared by every test, so the tests sit in one xUnit
 * collection and run one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALMERO.Module.Models.Staffing;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Functions;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.Interfaces;
using LorveRel.Module.Utils;
using MilaRix.Models;
using Xunit;

namespace Tests.LorveRelJobs
{
    /// <summary>The program's application with three more users (two of them active) and a query over the users.</summary>
    static class Queries
    {
        /// <summary>
        /// Builds a logged-on application whose database holds Ann and Bob (active) and Cid
        /// (inactive) besides the logon user. With the default "IsActive = true" criteria the tests
        /// count 3 users: the logon user, Ann and Bob. With no criteria they count 4.
        /// </summary>
        public static ProgramApplication App()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            foreach (var (name, active) in new[] { ("Ann", true), ("Bob", true), ("Cid", false) })
            {
                var user = os.CreateObject<Staff>();
                user.UserName = name;
                user.IsActive = active;
            }
            // Committing here lets every object space the tests create later see the three users.
            os.CommitChanges();
            return app;
        }

        /// <summary>A committed definition over the users with a count result.</summary>
        public static (QueryDefinition definition, QueryResult result) Define(IObjectSpace os, string additionalCriteria = "IsActive = true")
        {
            // Defaults to "IsActive = true", so a definition built without arguments counts 3;
            // passing null drops the filter and counts all 4 users.
            var definition = os.CreateObject<QueryDefinition>();
            definition.Name = "Users";
            definition.DataType = typeof(Staff);
            definition.AdditionalCriteria = additionalCriteria;
            var result = os.CreateObject<QueryResult>();
            result.Name = "Count";
            result.DataType = typeof(Staff);
            // The result takes the definition's data type and joins its Results collection, the
            // same link the results list and the import, copy and delete actions work on.
            definition.Results.Add(result);
            // Committing gives the definition its saved defaults, such as SortOrder, and lets a
            // fresh object space load it.
            os.CommitChanges();
            return (definition, result);
        }

        public static Window Show(XafApplication app, View view)
        {
            // A non-main window in the View context; SetView activates its controllers for the
            // view, and Action then searches those controllers.
            var window = app.CreateWindow(TemplateContext.View, null, false);
            window.SetView(view);
            return window;
        }

        /// <summary>
        /// Searches the actions of every controller in the frame. Single throws if the id is
        /// missing or appears twice, and the cast throws if the action has another type.
        /// </summary>
        public static T Action<T>(Frame window, string id) where T : ActionBase =>
            (T)window.Controllers.SelectMany(c => c.Actions).Single(a => a.Id == id);

        /// <summary>Runs an action whose modal popup is answered by the given handler.</summary>
        public static void WithPopup(XafApplication app, Action<Window> answer, Action run)
        {
            // Setting Handled stops a real modal window from appearing; the handler passes the
            // popup window to the test's answer code instead.
            EventHandler<ShownWindowEventArgs> handler = (s, e) => { e.Handled = true; answer(e.Window); };
            app.ShowViewStrategy.ModalWindowShowing += handler;
            // The handler is removed in finally even when the action throws, so a later action in
            // the same application opens no popup through it.
            try { run(); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= handler; }
        }

        /// <summary>Shows a view in the main window, so its editors are created as on the screen.</summary>
        public static Window ShowInMain(XafApplication app, View view)
        {
            // Creates the main window only once; later calls replace its view. This lets leaving a
            // view raise the save prompt tested below.
            if (app.MainWindow == null) app.ShowMainWindow();
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            return app.MainWindow;
        }

        /// <summary>The results list nested in a definition's detail view shown in the main window, and its frame.</summary>
        public static (Frame window, ListView list) ResultsOf(XafApplication app, IObjectSpace os, QueryDefinition definition)
        {
            var view = app.CreateDetailView(os, definition);
            ShowInMain(app, view);
            // The "Results" item is a list property editor. Its Frame carries the nested list's
            // controllers, so actions looked up there are the results-list actions.
            var results = (DevExpress.ExpressApp.Editors.ListPropertyEditor)view.FindItem("Results");
            return (results.Frame, results.ListView);
        }

        /// <summary>
        /// Evaluates against an empty object, so only functions that need no object properties give
        /// meaningful values. The custom functions must first be registered by logging on through
        /// Queries.App.
        /// </summary>
        public static object Eval(string criteria) => new ExpressionEvaluator(CriteriaOperator.Parse(criteria)).Evaluate(new object());
    }

    /// <summary>
    /// Putting the class in the "Application" collection keeps xUnit from running these tests in
    /// parallel over the shared helper singleton.
    /// </summary>
    [Collection("Application")]
    public class LorveRelModuleTests
    {
        // At logon the report dates default to the previous month and 1 January of last year;
        // a changed date is saved into the user's model.
        [Fact]
        public void LogonLoadsReportDatesAndSavesChangesToTheModel()
        {
            var app = Queries.App();
            // If today falls in month M, StartDate should be the first day of M-1 and EndDate one
            // tick before the first of M.
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Assert.Equal(first.AddMonths(-1), CustomCriteriaParametersHelper.Instance.StartDate);
            Assert.Equal(first.AddTicks(-1), CustomCriteriaParametersHelper.Instance.EndDate);
            Assert.Equal(new DateTime(DateTime.Today.Year - 1, 1, 1), CustomCriteriaParametersHelper.Instance.BlackoutDate);
            // Setting the helper's date writes straight through to the user's model options, which
            // is why the model shows the new value at once.
            CustomCriteriaParametersHelper.Instance.StartDate = new DateTime(2020, 5, 1);
            Assert.Equal(new DateTime(2020, 5, 1), ((IModelAnalysisOptions)app.Model.Options).StartDate);
        }

        // The start runs the module's script that sets GlobalID on the report items, and logs it.
        [Fact]
        public void StartRunsTheGlobalIdScript()
        {
            var app = Queries.App();
            // Looks up the script's log entry by its update id; a missing entry means the script
            // never ran at start.
            var log = app.CreateObjectSpace().FindObject<AutomaticUpdateScript>(new BinaryOperator("UpdateID", "ed8ef6ff-dbfb-4494-b35f-ba3b697601f5"));
            Assert.NotNull(log);
            Assert.Equal("", log.Result);
        }

        // Saving gives an analytics object its GlobalID once and a new LastModifiedOn each time.
        [Fact]
        public void SavingKeepsTheGlobalIdAndStampsTheTime()
        {
            var os = Queries.App().CreateObjectSpace();
            var category = os.CreateObject<QueryCategory>();
            os.CommitChanges();
            var id = category.GlobalID;
            var stamp = category.LastModifiedOn;
            Assert.NotEqual(Guid.Empty, id);
            // The pause lets the second save's LastModifiedOn be strictly later than the first
            // one.
            System.Threading.Thread.Sleep(20);
            category.Name = "Monthly";
            os.CommitChanges();
            Assert.Equal(id, category.GlobalID);
            Assert.True(category.LastModifiedOn > stamp);
        }

        // A definition over a data type takes its dimensions, stores them and reads them back.
        [Fact]
        public void DefinitionStoresItsTypeAndDimensions()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, _) = Queries.Define(os);
            Assert.Contains("UserName", definition.DimensionProperties);
            Assert.True(definition.ShowRowGrandTotal && definition.ShowColumnHeaders);
            Assert.Equal(100, definition.MaxRowsForDesigner);
            // Definitions are numbered in steps of ten: the committed one gets 10 and the next new
            // one 20.
            Assert.Equal(10, definition.SortOrder);
            Assert.Equal(20, os.CreateObject<QueryDefinition>().SortOrder);
            // Reloading in a fresh object space shows the data type and dimensions were stored.
            // The data source holds the 3 active users.
            var loaded = app.CreateObjectSpace().GetObject(definition);
            Assert.Equal(typeof(Staff), loaded.DataType);
            Assert.Equal(definition.DimensionProperties, loaded.DimensionProperties);
            Assert.Equal(3, ((System.Collections.IList)loaded.CreateDataSource()).Count);
        }

        // A result's value is the number of the definition's objects; saving describes its fields.
        [Fact]
        public void CalculateResultCountsTheDefinitionsObjects()
        {
            var os = Queries.App().CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The result's own criteria narrow the definition's: 3 active users minus
            // Administrator leaves Ann and Bob, so "2".
            result.AdditionalCriteria = "UserName <> 'Administrator'";
            result.CalculateResult(definition);
            Assert.Equal("2", result.Value);
            var field = os.CreateObject<QueryResultField>();
            field.FieldName = "IsActive";
            field.Group = true;
            result.QueryFields.Add(field);
            // Grouping by IsActive turns the value into a group count. All remaining users are
            // active, so there is one group and the value is "1".
            result.CalculateResult(definition);
            Assert.Equal("1", result.Value);
            os.CommitChanges();
            // The field description is written on commit from the data type and the grouped
            // fields.
            Assert.Equal("Based on Staff (Grouped by IsActive)", result.QueryFieldDescription);
        }

        // Additional criteria may use the criteria language's string, date and null functions.
        [Fact]
        public void CriteriaFunctionsCountTheDefinitionsObjects()
        {
            // Logs on without Queries.App, so only the four call types below are counted.
            var os = new ProgramApplication().LogOnAs().CreateObjectSpace();
            foreach (var name in new[] { "Crisis", "Crime", "Information", "Referral" })
                os.CreateObject<DALMERO.Module.Models.Generic.CallType>().Name = name;
            os.CommitChanges();
            var definition = os.CreateObject<QueryDefinition>();
            definition.DataType = typeof(DALMERO.Module.Models.Generic.CallType);
            var result = os.CreateObject<QueryResult>();
            // The result shares the definition's type; each criteria string below replaces the
            // previous one on the same definition and result.
            result.DataType = definition.DataType;
            definition.Results.Add(result);
            var counts = new[] { "StartsWith([Name], 'Cri')", "EndsWith(Lower([Name]), 'al') Or Contains([Name], 'form')",
                "Len(Upper([Name])) > 5 And IsNullOrEmpty([CallNotesTemplate]) And GetMonth(AddDays(LocalDateTimeToday(), 1)) > 0" }.Select(criteria =>
            {
                definition.AdditionalCriteria = criteria;
                result.CalculateResult(definition);
                return result.Value;
            }).ToArray();
            // Traced: "Cri" prefix matches Crisis and Crime (2). Referral ends in "al" and
            // Information contains "form" (2). Crisis, Information and Referral are longer than
            // five letters with no notes template, and the month test is always true (3).
            Assert.Equal(new[] { "2", "2", "3" }, counts);
        }

        // A definition's criteria join its filters and additional criteria, with each custom
        // parameter's name replaced by its value (a|b becomes a list).
        [Fact]
        public void CriteriaCombineFiltersAndCustomParameters()
        {
            var os = Queries.App().CreateObjectSpace();
            var (definition, result) = Queries.Define(os, "UserName In ('@Names')");
            var filter = os.CreateObject<CriteriaDefinition>();
            filter.Criteria = "IsActive = true";
            filter.TargetObjectType = typeof(Staff);
            definition.CriteriaCollection.Add(filter);
            var names = os.CreateObject<CustomParameter>();
            names.Name = "@Names";
            names.Value = "Ann|Cid";
            definition.CustomParameter.Add(names);
            // Filters come first and additional criteria second, each in parentheses and joined
            // with And. "Ann|Cid" in place of '@Names' becomes the list 'Ann', 'Cid'.
            Assert.Equal("(IsActive = true) And (UserName In ('Ann', 'Cid'))", definition.Criteria);
            result.CalculateResult(definition);
            // Of Ann and Cid only Ann is active, so the count is "1".
            Assert.Equal("1", result.Value);
        }

        // A parameter value with an apostrophe stays inside its quotes.
        [Fact]
        public void CustomParameterWithAnApostropheStaysQuoted()
        {
            var os = Queries.App().CreateObjectSpace();
            var (definition, result) = Queries.Define(os, "UserName In ('@Names')");
            var names = os.CreateObject<CustomParameter>();
            names.Name = "@Names";
            names.Value = "Ann|O'Neil";
            definition.CustomParameter.Add(names);
            // With no filters only the additional criteria appear. The apostrophe is doubled, so
            // "O'Neil" stays one quoted value and the list still parses.
            Assert.Equal("(UserName In ('Ann', 'O''Neil'))", definition.Criteria);
            result.CalculateResult(definition);
            // No user is named O'Neil, so only Ann is counted.
            Assert.Equal("1", result.Value);
        }

        // The criteria functions registered at the start read the shared report dates and values.
        [Fact]
        public void CriteriaFunctionsReadTheSharedDatesAndValues()
        {
            // Called only so the custom criteria functions are registered; the application itself
            // is not used.
            Queries.App();
            var helper = CustomCriteriaParametersHelper.Instance;
            helper.StartDate = new DateTime(2021, 3, 1);
            helper.EndDate = new DateTime(2021, 3, 31);
            helper.BlackoutDate = new DateTime(2020, 1, 1);
            helper["Region"] = "North";
            Assert.Equal(new DateTime(2021, 3, 1), Queries.Eval("StartDate()"));
            // The end date was set to midnight, yet EndDate() reads as the last tick of that day.
            Assert.Equal(new DateTime(2021, 4, 1).AddTicks(-1), Queries.Eval("EndDate()"));
            Assert.Equal(new DateTime(2020, 1, 1), Queries.Eval("BlackoutDate()"));
            Assert.Equal("North", Queries.Eval("CustomParameter('Region')"));
            // An unknown parameter name gives null, so IifNull falls back to its second argument.
            Assert.Equal("none", Queries.Eval("IifNull(CustomParameter('Missing'), 'none')"));
        }

        // Reusable filters keep their type, and an expression tells how many results use it.
        [Fact]
        public void FiltersAndExpressionsAreReusable()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (_, result) = Queries.Define(os);
            var expression = os.CreateObject<QueryExpression>();
            expression.Name = "Users";
            expression.TargetObjectTypeName = typeof(Staff).FullName;
            expression.Expression = "Count()";
            result.QueryExpression = expression;
            var filter = os.CreateObject<CriteriaDefinition>();
            filter.TargetObjectTypeName = typeof(Staff).FullName;
            os.CommitChanges();
            // The description counts the results that use this expression: one here, the result it
            // was assigned to.
            Assert.Equal("Users (Attached to 1 Results)", expression.Description);
            // The filter stored only a type name; after reloading it resolves back to the Staff
            // type.
            Assert.Equal(typeof(Staff), app.CreateObjectSpace().GetObject(filter).TargetObjectType);
        }

        // A report gets its id on saving and its version; its parameters are ordered in steps of
        // ten, and one of type Other needs its binding details.
        [Fact]
        public void SpreadsheetReportGetsIdAndOrderedParameters()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var report = os.CreateObject<SpreadsheetReport>();
            report.Name = "Monthly";
            var a = os.CreateObject<SpreadsheetReportParameter>();
            a.SpreadsheetReport = report;
            var b = os.CreateObject<SpreadsheetReportParameter>();
            b.SpreadsheetReport = report;
            report.IncreaseVersionNumber();
            os.CommitChanges();
            Assert.NotEqual(Guid.Empty, report.ReportID);
            // The two parameters of the report get 20 and 30.
            Assert.Equal(new[] { 20, 30 }, new[] { a.SortOrder, b.SortOrder });
            // IncreaseVersionNumber sets the version to the running application's product version.
            Assert.Equal(System.Windows.Forms.Application.ProductVersion, report.VersionNumber);
            var unbound = os.CreateObject<SpreadsheetReportParameter>();
            unbound.Name = "staff";
            // A parameter of type Other with no binding details fails validation when saved.
            unbound.ParameterType = SpreadsheetReportParameter.SpreadsheetReportParameterType.Other;
            unbound.SpreadsheetReport = report;
            // The report is shown in a window before the commit that is expected to throw.
            Queries.Show(app, app.CreateDetailView(os, report));
            var error = Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => os.CommitChanges());
            Assert.Contains("binding details", error.Message);
        }

        // The comparison tool opens a comparison of two queries in a popup.
        [Fact]
        public void ComparisonToolOpensAComparison()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var window = Queries.Show(app, app.CreateListView(os, typeof(QueryDefinition), true));
            View shown = null;
            // The popup handler captures the shown view so its current object can be checked after
            // the action returns.
            Queries.WithPopup(app, popup => shown = popup.View, () => Queries.Action<SimpleAction>(window, "actionQueryComparisonTool").DoExecute());
            Assert.IsType<QueryComparison>(((DetailView)shown).CurrentObject);
        }
    
        // Opening a definition binds its analysis to the definition's objects, and another
        // current definition rebinds it.
        [Fact]
        public void DetailViewBindsTheAnalysisData()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (active, _) = Queries.Define(os);
            var (all, _) = Queries.Define(os, null);
            var view = app.CreateDetailView(os, active);
            Queries.ShowInMain(app, view);
            var analysis = (DevExpress.ExpressApp.PivotChart.Win.AnalysisEditorWin)view.FindItem("Self");
            // The analysis grid is bound to the active definition's 3 users.
            Assert.Equal(3, ((System.Collections.IList)analysis.Control.PivotGrid.DataSource).Count);
            view.CurrentObject = all;
            // Setting another current object rebinds the grid, here to the definition with no
            // criteria and all 4 users.
            Assert.Equal(4, ((System.Collections.IList)analysis.Control.PivotGrid.DataSource).Count);
            var created = os.CreateObject<QueryDefinition>();
            view.CurrentObject = created;
            // Setting the data type after the new definition is already current still rebinds. The
            // first grid cell then reads 4, since the new definition has no criteria.
            created.DataType = typeof(Staff);
            var table = (System.Windows.Forms.DataGridView)analysis.Control.PivotGrid.Controls[0];
            Assert.Equal("4", System.Convert.ToString(table[0, 0].Value));
        }

        // The categories action filters the root definitions list by category.
        [Fact]
        public void CategoriesFilterTheDefinitions()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, _) = Queries.Define(os);
            // A second, uncategorised definition, so filtering visibly drops one row.
            Queries.Define(os);
            definition.Category = os.CreateObject<QueryCategory>();
            definition.Category.Name = "Monthly";
            os.CommitChanges();
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(QueryDefinition), true);
            var categories = Queries.Action<SingleChoiceAction>(Queries.Show(app, list), "actionQueryCategories");
            // The choice list starts with "(All Items)" and then has one item per category.
            Assert.Equal(new[] { "(All Items)", "Monthly" }, categories.Items.Select(i => i.Caption));
            categories.DoExecute(categories.Items[1]);
            // Choosing Monthly leaves only the categorised definition; "(All Items)" below removes
            // the filter and shows both.
            Assert.Equal(1, list.CollectionSource.GetCount());
            categories.DoExecute(categories.Items[0]);
            Assert.Equal(2, list.CollectionSource.GetCount());
        }

        // Copying definitions makes copies named with a star in the list's object space; the
        // list then offers Save, and leaving it asks: Cancel stays on the list, Yes stores the copies.
        [Fact]
        public void CopyDefinitionsAddsStarredCopiesKeptWhenSaved()
        {
            var app = Queries.App();
            Queries.Define(app.CreateObjectSpace());
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(QueryDefinition), true);
            var window = Queries.ShowInMain(app, list);
            list.SetSelection(list.CollectionSource.List);
            Queries.Action<SimpleAction>(window, "actionCopyQueryDefinitions").DoExecute();
            // The copies are unsaved changes in the list's object space, which is why Save becomes
            // available.
            Assert.True(window.GetController<ModificationsController>().SaveAction.Available);
            // The application's Answer value answers the save prompt raised when the main window
            // leaves the modified list.
            app.Answer = System.Windows.Forms.DialogResult.Cancel;
            Queries.ShowInMain(app, app.CreateListView(app.CreateObjectSpace(), typeof(Staff), true));
            // Cancel keeps the list in the main window and leaves the copies unsaved.
            Assert.Same(list, app.MainWindow.View);
            app.Answer = System.Windows.Forms.DialogResult.Yes;
            Queries.ShowInMain(app, app.CreateListView(app.CreateObjectSpace(), typeof(Staff), true));
            // Yes saved the copies, so a fresh object space finds the starred copy with the
            // original's data type.
            var copy = app.CreateObjectSpace().GetObjects<QueryDefinition>().Single(d => d.Name == "Users*");
            Assert.Equal(typeof(Staff), copy.DataType);
        }

        // Importing results of the definition's data type links copies of them to it.
        [Fact]
        public void ImportAddsCopiesOfResultsOfTheSameType()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (other, otherResult) = Queries.Define(os);
            otherResult.Name = "Elsewhere";
            var definition = os.CreateObject<QueryDefinition>();
            definition.DataType = typeof(Staff);
            // The new definition of the same type has no results yet, so the import has one
            // candidate: the other definition's result.
            os.CommitChanges();
            var (window, list) = Queries.ResultsOf(app, os, definition);
            Queries.WithPopup(app, popup =>
            {
                var lookup = (ListView)popup.View;
                Assert.Equal(1, lookup.CollectionSource.GetCount());
                lookup.SetSelection(lookup.CollectionSource.List);
                // Accepting the lookup with its result selected is what adds the copies.
                popup.GetController<DialogController>().AcceptAction.DoExecute();
            }, () => Queries.Action<PopupWindowShowAction>(window, "actionAddExistingResults").DoExecute());
            var copy = definition.Results.Single();
            Assert.Equal("Elsewhere", copy.Name);
            // The linked result is a new object with the original's name, not the original shared
            // between definitions.
            Assert.NotSame(otherResult, copy);
        }

        // Add Column adds the entered field to each selected result, once.
        [Fact]
        public void AddColumnAddsTheFieldToSelectedResults()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            var (window, list) = Queries.ResultsOf(app, os, definition);
            list.SetSelection(new[] { result });
            // Running the action twice with the same field checks that a field already on the
            // result is not added again.
            for (int i = 0; i < 2; i++)
                Queries.WithPopup(app, popup =>
                {
                    var field = (QueryResultFieldParams)popup.View.CurrentObject;
                    field.Name = "Active";
                    field.PropertyName = "IsActive";
                    field.Group = true;
                    popup.GetController<DialogController>().AcceptAction.DoExecute();
                }, () => Queries.Action<PopupWindowShowAction>(window, "actionAddColumn").DoExecute());
            var column = result.QueryFields.Single();
            // The popup's Name becomes the display name and PropertyName the field name; the Group
            // flag carries over.
            Assert.Equal(new object[] { "IsActive", "Active", true }, new object[] { column.FieldName, column.DisplayName, column.Group });
        }

        // Copying selected results makes starred copies.
        [Fact]
        public void CopySelectedResultsAddsStarredCopies()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            var (window, list) = Queries.ResultsOf(app, os, definition);
            list.SetSelection(new[] { result });
            Queries.Action<SimpleAction>(window, "actionCopySelected").DoExecute();
            // The copy keeps the original's data type and gets a star appended to its name.
            Assert.Contains(os.GetObjects<QueryResult>(), r => r.Name == "Count*" && r.DataType == typeof(Staff));
        }

        // New adds a result of the definition's type; Delete takes only results used by fewer
        // than two definitions.
        [Fact]
        public void NewAndDeleteResultsOfADefinition()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, shared) = Queries.Define(os);
            // Linking the first result to a second definition makes it shared, so Delete must
            // refuse it.
            Queries.Define(os).definition.Results.Add(shared);
            var (window, list) = Queries.ResultsOf(app, os, definition);
            Queries.Action<SimpleAction>(window, "actionNewQueryDefinition").DoExecute();
            // The new result becomes the list's current object, typed like the definition and
            // already in its Results.
            var added = (QueryResult)list.CurrentObject;
            Assert.Equal(typeof(Staff), added.DataType);
            Assert.Contains(added, definition.Results);
            var delete = Queries.Action<SimpleAction>(window, "actionDeleteQueryDefinition");
            list.SetSelection(new[] { shared });
            // Delete is unavailable while the selection includes a result used by two definitions.
            Assert.False(delete.Available);
            list.SetSelection(new[] { added });
            // A result used by only one definition can be deleted, and DoExecute marks it deleted.
            Assert.True(delete.Available);
            delete.DoExecute();
            Assert.True(added.IsDeleted);
        }

        // A cell's QUERYRESULT formula gives the query's value when the sheet is calculated.
        [Fact]
        public void QueryResultFunctionCalculatesACell()
        {
            var os = Queries.App().CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The details copy what the function needs from the definition and result, so the
            // workbook works without the object space.
            var details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            var book = new Workbook();
            // The function must be registered with the workbook before a formula using it can be
            // calculated.
            book.CustomFunctions.Add(new QueryResultFunction());
            var cell = book.Worksheets[0][1, 2];
            cell.Formula = QueryResultFunction.CreateResultString(details);
            book.CalculateFull();
            // The cell holds the count of the 3 active users as a number.
            Assert.Equal(3.0, cell.Value);
            // Reading details back from the formula and saving them should give the same text as
            // the originals, so the formula carries all the details.
            Assert.Equal(details.Save(), QueryResultFunction.CreateResultDetails(cell.Formula).Save());
        }

        // An expression giving a long still fills the cell with its number.
        [Fact]
        public void QueryResultFunctionShowsALongValue()
        {
            var os = Queries.App().CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            var details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            details.ResultType = QueryResultType.Expression;
            // The number is beyond the int range, so the expression evaluates to a long.
            details.Expression = "5000000000";
            var book = new Workbook();
            book.CustomFunctions.Add(new QueryResultFunction());
            var cell = book.Worksheets[0][0, 0];
            cell.Formula = QueryResultFunction.CreateResultString(details);
            book.CalculateFull();
            // The long still reaches the cell as its numeric value rather than being dropped.
            Assert.Equal(5000000000.0, cell.Value);
        }
    }
}
