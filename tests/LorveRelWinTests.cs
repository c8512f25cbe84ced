/*
 * UI tests that drive a WinForms XAF application end to end: query definitions and their results,
 * the pivot analysis editor, the XtraReports query controls, spreadsheet reports with their
 * designer, preview, parameters, copy and import/export, and query comparisons. Each test builds a
 * fresh application and definition through Queries, then works the real controls by reflection,
 * simulated keys and clicks instead of a mouse. Modal dialogs are answered through Drive, whose
 * timer offers every open form to a handler while the blocking call runs. OpenFile builds on Drive
 * to fill file dialogs. Find and All walk control trees. The assertions rely on the seeded users:
 * the default definition counts three active users, and a definition without criteria counts four,
 * one of them inactive.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALMERO.Module.Models.Staffing;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.PivotChart.Win;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Spreadsheet;
using DevExpress.XtraBars;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraSpreadsheet;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.Utils;
using LorveRel.Module.Win;
using LorveRel.Module.Win.Controls;
using LorveRel.Module.Win.Controllers;
using LorveRel.Module.Win.Controls.Parameters;
using LorveRel.Module.Win.Helpers;
using LorveRel.Module.Win.Reporting;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;
using View = DevExpress.ExpressApp.View;

namespace Tests.LorveRelJobs
{
    /// <summary>
    /// The tests share process-wide state, such as Application.OpenForms, the shared
    /// CustomCriteriaParametersHelper.Instance and the main window. xUnit runs the tests of one
    /// named collection one after another, so none of them sees another's forms or parameter
    /// values.
    /// </summary>
    [Collection("Application")]
    public class LorveRelWinTests
    {
        /// <summary>Runs a blocking call while a timer offers every open form to the handler; gives up (closing every form) after 10 seconds.</summary>
        static void Drive(Action<Form> tick, Action blockingCall)
        {
            // Counts timer ticks so Drive can give up: 200 ticks of 50 ms make the 10-second
            // limit.
            int ticks = 0;
            // A WinForms Timer fires on the UI thread's message loop. The handler therefore runs
            // only while blockingCall is pumping messages, as a modal ShowDialog does; a call that
            // never pumps gets no ticks at all.
            using (var timer = new Timer { Interval = 50 })
            {
                // The same form is offered again on every tick until it closes. Each handler must
                // guard itself (a flag, form.Tag or a visibility check) so that it acts on a form
                // only once.
                timer.Tick += (s, e) =>
                {
                    // The open forms are copied into a list first, because handlers close forms
                    // and that changes Application.OpenForms while it is being enumerated.
                    var forms = Application.OpenForms.Cast<Form>().ToList();
                    // The pre-increment makes ticks 1 to 199 call the handler. On tick 200 the
                    // branch falls through to the timeout path.
                    if (++ticks < 200) { foreach (var form in forms) tick(form); return; }
                    // On timeout the timer stops and every open form is closed. The modal call
                    // then returns, and the test fails on its assertions instead of hanging the
                    // run.
                    timer.Stop();
                    foreach (var form in forms) form.Close();
                };
                // The timer must start before blockingCall, since that call does not return until
                // its dialog closes.
                timer.Start();
                blockingCall();
            }
        }

        /// <summary>
        /// Depth-first search in child order. A child of type T whose Name matches (any name when
        /// name is null) is returned without looking inside it; otherwise its own children are
        /// searched. FirstOrDefault stops at the first hit and returns null when nothing matches,
        /// so callers check for null while a form is still being built.
        /// </summary>
        static T Find<T>(Control parent, string name = null) where T : Control =>
            parent.Controls.Cast<Control>().Select(c => c is T t && (name == null || c.Name == name) ? t : Find<T>(c, name)).FirstOrDefault(c => c != null);

        /// <summary>
        /// OnCellDoubleClick is protected. Invoking it by reflection raises the grid's
        /// CellDoubleClick handlers for the given column and row without a real mouse event.
        /// </summary>
        static void DoubleClick(DataGridView grid, int column, int row) =>
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });

        /// <summary>
        /// Builds and commits a SpreadsheetReport named "Monthly". Its first sheet has "Users" in
        /// A1 and, in B1, the formula text that QueryResultFunction builds from the definition and
        /// result. Tests read B1 back as grid[1, 0], because DataGridView indexes by column and
        /// then row.
        /// </summary>
        static SpreadsheetReport Report(IObjectSpace os, QueryDefinition definition, QueryResult result)
        {
            var details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            var book = new Workbook();
            book.Worksheets[0][0, 0].Value = "Users";
            book.Worksheets[0][0, 1].Formula = QueryResultFunction.CreateResultString(details);
            var report = os.CreateObject<SpreadsheetReport>();
            report.Name = "Monthly";
            // The workbook is stored in the report as xlsx bytes; the preview and designer tests
            // load these bytes back.
            report.Data = book.SaveDocument(DocumentFormat.Xlsx);
            os.CommitChanges();
            return report;
        }

        // The application's module brings the query module and the analysis modules; the main
        // window lists the query and report screens, and a new query over the users there counts them.
        [Fact]
        public void ModuleJoinsTheQueryAndAnalysisModules()
        {
            // Queries.App gives a fresh application, so the module list and navigation checked
            // here are not left over from another test.
            var app = Queries.App();
            var modules = app.Modules.Select(m => m.GetType()).ToList();
            Assert.Contains(typeof(LorveRelWindowsFormsModule), modules);
            Assert.Contains(typeof(LorveRel.Module.LorveRelModule), modules);
            Assert.Contains(typeof(PivotChartWindowsFormsModule), modules);
            app.ShowMainWindow();
            var navigation = app.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            // The spreadsheet reports screen must be among the navigation items; the query
            // definitions item is then executed to open that list.
            Assert.Contains(navigation.Items, i => Equals(i.Data, typeof(SpreadsheetReport)));
            navigation.DoExecute(navigation.Items.Single(i => Equals(i.Data, typeof(QueryDefinition))));
            // New opens a new definition's detail view in the main window. A new definition has no
            // criteria, so once its type is set it counts all four users.
            app.MainWindow.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            var view = (DetailView)app.MainWindow.View;
            var type = Find<ComboBox>((Control)view.Control, "DataType");
            // Items are matched by their string form, which for this combo is the type's full
            // name.
            type.SelectedItem = type.Items.Cast<object>().Single(i => i.ToString() == typeof(Staff).FullName);
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, which WinForms
            // raises only for user changes. The protected raiser is invoked so the view reacts as
            // if the user had picked the type.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(type, new object[] { EventArgs.Empty });
            // The first DataGridView inside the AnalysisEditorWin's pivot grid holds the cells.
            // Cell [0, 0] is the count of all four users, 4, as text.
            var table = Find<DataGridView>(((AnalysisEditorWin)view.FindItem("Self")).Control.PivotGrid);
            Assert.Equal("4", Convert.ToString(table[0, 0].Value));
        }
    
        // A field moved to another area in the pivot designer is saved into the definition's
        // layout; the Show flags are mirrored.
        [Fact]
        public void PivotDesignerSavesTheLayoutIntoTheDefinition()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            // The default definition is used. Its ShowRowGrandTotal flag is mirrored onto the live
            // pivot's OptionsView as soon as it is set.
            var (definition, _) = Queries.Define(os);
            var view = app.CreateDetailView(os, definition);
            var window = Queries.ShowInMain(app, view);
            var pivot = ((AnalysisEditorWin)view.FindItem("Self")).Control.PivotGrid;
            definition.ShowRowGrandTotal = false;
            Assert.False(pivot.OptionsView.ShowRowGrandTotals);
            // Drive offers the designer form on every tick. The flag makes the field move and the
            // OK click happen only once.
            bool designed = false;
            Drive(form =>
            {
                if (!(form is DevExpress.ExpressApp.PivotGrid.Win.XafPivotGridDesignerForm) || designed) return;
                designed = true;
                var fields = Find<DataGridView>(form);
                fields.ClearSelection();
                // Exactly one row of the designer's field list is bound to the IsActive field.
                // Selecting it alone makes the RowArea button move only that field.
                fields.Rows.Cast<DataGridViewRow>().Single(r => ((PivotGridField)r.DataBoundItem).FieldName == "IsActive").Selected = true;
                Find<Button>(form, "RowArea").PerformClick();
                // OK closes the designer, which lets the designer action's DoExecute return and
                // the layout be written into the definition.
                Find<Button>(form, "OK").PerformClick();
            }, () => Queries.Action<SimpleAction>(window, "actionRunQueryDesigner").DoExecute());
            // The stored bytes are restored into a new PivotGridControl. The check therefore reads
            // what was saved in PivotGridSettingsContent, not the live grid's state.
            var stored = new PivotGridControl();
            stored.RestoreLayoutFromStream(new MemoryStream(definition.PivotGridSettingsContent));
            Assert.Equal(PivotArea.RowArea, stored.Fields.Single(f => f.FieldName == "IsActive").Area);
        }

        // A pivot cell's drill-down lists the cell's rows in the _DrillDown list view,
        // with the row fields (an inherited member too) as columns.
        [Fact]
        public void PivotCellDrillDownListsItsRows()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            // A null criteria keeps all four users, including the one inactive user whose
            // drill-down is checked below.
            var (definition, _) = Queries.Define(os, null);
            var view = app.CreateDetailView(os, definition);
            Queries.ShowInMain(app, view);
            var pivot = ((AnalysisEditorWin)view.FindItem("Self")).Control.PivotGrid;
            pivot.Fields.Single(f => f.FieldName == "IsActive").Area = PivotArea.RowArea;
            // RefreshData makes the grid rebuild its rows after IsActive was moved to the row
            // area, before the table is searched.
            pivot.RefreshData();
            var table = Find<DataGridView>(pivot);
            // Column 0 holds the row field's value. Exactly one row has false, the inactive users,
            // and Single fails if that is not so.
            int row = Enumerable.Range(0, table.Rows.Count).Single(r => Equals(table[0, r].Value, false));
            View shown = null;
            // The double-click on column 1, the count cell, opens the drill-down as a popup.
            // WithPopup hands it over, and its view is kept for the checks below.
            Queries.WithPopup(app, popup => shown = popup.View, () => DoubleClick(table, 1, row));
            var list = (ListView)shown;
            Assert.Equal("Staff_ListView_DrillDown", list.Id);
            // The drill-down list holds only the one inactive user.
            Assert.Equal("Cid", ((Staff)list.CollectionSource.List.Cast<object>().Single()).UserName);
            Assert.Contains(list.Model.Columns, c => c.PropertyName == "IsActive");
        }
    
        // Run Query Result in a definition's results list calculates the selected results.
        [Fact]
        public void RunQueryResultCalculatesTheSelectedResults()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The results list of the definition and the window hosting it; the run action below
            // acts on the list's selection.
            var (window, list) = Queries.ResultsOf(app, os, definition);
            list.SetSelection(new[] { result });
            var run = Queries.Action<SingleChoiceAction>(window, "actionRunQueryResult");
            // The run action offers one item, captioned with the definition name.
            Assert.Equal("Users", run.Items.Single().Caption);
            run.DoExecute(run.Items[0]);
            // The calculated value is stored as a string: three active users give "3".
            Assert.Equal("3", result.Value);
        }

        // In a result's detail view the run fills the Self editor's grid with the result's rows.
        [Fact]
        public void ResultViewEditorShowsTheResultsRows()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // Adding a UserName result field makes the result's rows carry that column, which the
            // grid check below reads.
            var field = os.CreateObject<QueryResultField>();
            field.FieldName = "UserName";
            result.QueryFields.Add(field);
            var view = app.CreateDetailView(os, result);
            var window = Queries.ShowInMain(app, view);
            var run = Queries.Action<SingleChoiceAction>(window, "actionRunQueryResult");
            run.DoExecute(run.Items.Single());
            var grid = (DevExpress.XtraGrid.GridControl)((LorveRel.Module.Win.Editors.QueryResultViewPropertyEditor)view.FindItem("Self")).Control;
            // The editor's grid is bound to a list of XPO ViewRecords. Each record is read by the
            // field name added above.
            var rows = ((IList)grid.DataSource).Cast<DevExpress.Xpo.ViewRecord>().Select(r => r["UserName"]);
            // The rows are sorted before the comparison, so the order the query returns does not
            // matter; only the three active users appear.
            Assert.Equal(new[] { "Administrator", "Ann", "Bob" }, rows.OrderBy(n => n));
        }

        // A definition's criteria that can't be parsed, left with Tab, is shown as a message and the program goes on.
        [Fact]
        public void BadCriteriaLeftWithTabIsShown()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            // The main window's template is the WinForms form. It is shown so that the text box
            // gets a handle and can take focus.
            var form = (Form)Queries.ShowInMain(app, app.CreateDetailView(os, Queries.Define(os).definition)).Template;
            form.Show();
            var text = Find<TextBox>(form, "AdditionalCriteria");
            text.Focus();
            // The parenthesis is left open, so the criteria can't be parsed.
            text.Text = "StartsWith([Name], 'Cri'";
            // A window message carrying Keys.Tab is handed to PreProcessMessage, the path a
            // keystroke takes before dispatch. Leaving the box then runs its criteria check
            // without a real key press.
            var tab = Message.Create(text.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero);
            text.PreProcessMessage(ref tab);
            // The bad criteria surfaces as an application message rather than an exception, and
            // the test carries on to close the form.
            Assert.Contains(app.Messages, m => m.StartsWith("Cannot parse criteria"));
            form.Close();
        }

        /// <summary>
        /// Saves a new XafReport holding the given controls into a new ReportData and commits it.
        /// Called with no controls, it stores an empty report.
        /// </summary>
        static ReportData StoredReport(IObjectSpace os, params DevExpress.XtraReports.UI.XRControl[] controls)
        {
            var report = new XafReport { ObjectSpace = os };
            foreach (var control in controls) report.AddControl(control);
            var data = os.CreateObject<ReportData>();
            data.SaveReport(report);
            os.CommitChanges();
            return data;
        }

        // From the main window: the reports list is in the navigation; the designer of a
        // report there offers the two query controls, adds a Query Result and saves it; opening the
        // report prints the label's value.
        [Fact]
        public void ReportsListDesignsAndPrintsAQueryResult()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // An empty stored report for the designer to open and extend.
            var data = StoredReport(os);
            app.ShowMainWindow();
            var navigation = app.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            navigation.DoExecute(navigation.Items.Single(i => Equals(i.Data, typeof(ReportData))));
            // The data object belongs to os. It is fetched into the list's own object space before
            // selection, because a list selects only its own objects.
            MainList(app).SetSelection(new[] { MainList(app).ObjectSpace.GetObject(data) });
            XRDesignForm designer = null;
            var service = app.MainWindow.GetController<WinReportServiceController>();
            // Subscribing before the action runs is required: the designer form is created during
            // ShowDesignerAction, and this handler is the only way the test gets hold of it.
            service.DesignFormCreated += (s, e) => designer = e.DesignForm;
            service.ShowDesignerAction.DoExecute();
            var toolbox = Find<ListBox>(designer, "Toolbox");
            // The toolbox lists exactly the two query controls, the result label first.
            Assert.Equal(new[] { "Analytics: Query Result", "Analytics: Query Pivot Grid" }, toolbox.Items.Cast<object>().Select(i => i.ToString()));
            toolbox.SelectedIndex = 0;
            // OnDoubleClick is protected. Raising it on the toolbox with index 0 selected adds a
            // Query Result control, which then becomes the property grid's selected object.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(toolbox, new object[] { EventArgs.Empty });
            ((XRQueryResult)Find<PropertyGrid>(designer).SelectedObject).QueryDetailsString = Details(definition, result).Save();
            // Save writes the designed report back into the ReportData before the designer closes.
            Find<Button>(designer, "Save").PerformClick();
            designer.Close();
            string printed = null;
            Drive(form =>
            {
                // The preview is recognised by its title. Ticks before its label exists are
                // skipped.
                if (form.Text != "Preview" || Find<Label>(form) == null) return;
                printed = Find<Label>(form).Text;
                form.Close();
            }, app.MainWindow.GetController<ListViewProcessCurrentObjectController>().ProcessCurrentObjectAction.DoExecute);
            // The label printed the count of three active users.
            Assert.Equal("3", printed);
        }

        // Update Query Definitions refreshes each query control of the selected reports from
        // its definition and saves the reports.
        [Fact]
        public void UpdateQueryDefinitionsRefreshesStoredReports()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The details are captured before the criteria change below, so the stored report's
            // controls hold the old criteria.
            var details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            var data = StoredReport(os, new XRQueryResult { QueryDetailsString = details.Save() },
                new XRQueryPivotGrid { QueryOid = definition.GlobalID, QueryDataType = typeof(Staff) });
            // The definition's criteria and pivot layout are changed after the report was stored,
            // so both query controls are stale until the update action runs.
            definition.AdditionalCriteria = "IsActive = false";
            var layout = new PivotGridControl();
            layout.Fields.Add("UserName", PivotArea.RowArea);
            PivotGridSettingsHelper.SavePivotGridSettings(new DevExpress.ExpressApp.PivotGrid.Win.PivotGridControlSettingsStore(layout), definition);
            os.CommitChanges();
            var list = app.CreateListView(os, typeof(ReportData), true);
            // The reports list is shown, and the stored report is selected for the update action.
            var window = Queries.Show(app, list);
            list.SetSelection(new[] { data });
            Queries.Action<SimpleAction>(window, "actionUpdateQueryDefinitions").DoExecute();
            // The report is loaded through a fresh object space, so the checks read the saved
            // bytes rather than objects held in memory.
            var report = app.CreateObjectSpace().GetObject(data).LoadReport(os);
            var label = report.AllControls<XRQueryResult>().Single();
            var loaded = new QueryResultDetails();
            loaded.Load(label.QueryDetailsString);
            // Both controls now carry the new criteria, which come back wrapped in parentheses.
            Assert.Equal("(IsActive = false)", loaded.DefinitionCriteria);
            Assert.Equal("(IsActive = false)", report.AllControls<XRQueryPivotGrid>().Single().QueryCriteria);
        }
    
        static QueryResultDetails Details(QueryDefinition definition, QueryResult result)
        {
            var details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            return details;
        }

        /// <summary>
        /// Casts the main window's view. This throws when the main window is showing a detail view
        /// instead of a list.
        /// </summary>
        static ListView MainList(XafApplication app) => (ListView)app.MainWindow.View;

        // A report label (also from the preview) computes its query value when printed; a
        // double-click on it in the preview lists the rows behind it.
        [Fact]
        public void QueryResultLabelPrintsItsValueAndDrillsDown()
        {
            var app = Queries.App();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The extra criteria drops one of the three active users, so the label should print 2.
            var label = new XRQueryResult { QueryDetailsString = Details(definition, result).Save(), AdditionalCriteria = "UserName <> 'Ann'" };
            var report = new XafReport { ObjectSpace = os };
            report.AddControl(label);
            Drive(form =>
            {
                var shown = Find<Label>(form);
                // The preview may show the label before its value is calculated. The handler waits
                // until the text is "2", so the drill-down comes from the finished value.
                if (form.Text != "Preview" || shown == null || shown.Text != "2") return;
                // The protected OnDoubleClick raiser drills into the label's rows without a real
                // mouse event.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shown, new object[] { EventArgs.Empty });
                form.Close();
            }, report.ShowPreviewDialog);
            Assert.Equal("2", label.Text);
            // The drill-down replaced the main window's view with a two-row Staff drill-down list.
            Assert.Equal("Staff_ListView_DrillDown", MainList(app).Id);
            Assert.Equal(2, MainList(app).CollectionSource.GetCount());
        }

        // A report pivot takes its definition's criteria and layout, and prints the rows that
        // also fit its additional criteria.
        [Fact]
        public void QueryPivotGridPrintsTheDefinitionsRows()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, _) = Queries.Define(os);
            var layout = new PivotGridControl();
            layout.Fields.Add("UserName", PivotArea.RowArea);
            PivotGridSettingsHelper.SavePivotGridSettings(new DevExpress.ExpressApp.PivotGrid.Win.PivotGridControlSettingsStore(layout), definition);
            os.CommitChanges();
            var grid = new XRQueryPivotGrid { QueryOid = definition.GlobalID, QueryDataType = typeof(Staff), AdditionalCriteria = "UserName <> 'Ann'" };
            // Adding the grid to a report gives it a Report, which CreateDocument needs below. The
            // report object itself is not kept.
            new XafReport { ObjectSpace = os }.AddControl(grid);
            // The definition's criteria and saved layout are read from os into the grid before
            // printing.
            grid.UpdateQueryDefinitionInfo(os);
            grid.Report.CreateDocument();
            Assert.Equal("Users", grid.QueryDetails);
            Assert.Equal(PivotArea.RowArea, grid.Fields.Single().Area);
            // The grid prints the active users that also pass its extra criteria: two of the
            // three.
            Assert.Equal(new[] { "Administrator", "Bob" }, ((IList)grid.DataSource).Cast<Staff>().Select(u => u.UserName).OrderBy(n => n));
        }

        /// <summary>
        /// A minimal descriptor context for calling UI type editors directly. Only Instance, the
        /// edited report control, carries data. Every other member returns null or a default, and
        /// OnComponentChanging returns true so the change is allowed.
        /// </summary>
        class Context : System.ComponentModel.ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public System.ComponentModel.IContainer Container => null;
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        // The filter editor of a query control edits its additional criteria in a popup.
        [Fact]
        public void FilterEditorEditsTheAdditionalCriteria()
        {
            var app = Queries.App();
            var label = new XRQueryResult { QueryDataType = typeof(Staff) };
            // Both the label and its report are given the Staff type, so the filter editor offers
            // Staff fields.
            new XafReport { ObjectSpace = app.CreateObjectSpace(), DataType = typeof(Staff) }.AddControl(label);
            object value = null;
            Drive(form =>
            {
                var editor = Find<DevExpress.XtraFilterEditor.FilterEditorControl>(form);
                // Ticks are skipped until the filter popup has been built and shown.
                if (editor == null || !form.Visible) return;
                // The popup opens with the value passed to EditValue.
                Assert.Equal("IsActive = true", editor.FilterString);
                editor.FilterString = "UserName = 'Ann'";
                // The first button in control order whose Name is empty is clicked to accept the
                // popup.
                Find<Button>(form, "").PerformClick();
            }, () => value = new XRQueryFilterEditor().EditValue(new Context { Instance = label }, null, "IsActive = true"));
            Assert.Equal("UserName = 'Ann'", value);
        }

        // The drill-down helper lists a value's rows (with extra criteria) in the main window.
        [Fact]
        public void DrillDownHelperListsTheRows()
        {
            var app = Queries.App();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The extra criteria drops one active user from the three, leaving two rows in the
            // main window's list.
            ShowDrillDownViewHelper.ShowView(Details(definition, result), "UserName <> 'Bob'");
            Assert.Equal(new[] { "Administrator", "Ann" }, MainList(app).CollectionSource.List.Cast<Staff>().Select(u => u.UserName).OrderBy(n => n));
        }
    
        /// <summary>
        /// Flattens a control tree depth-first, each control before its descendants. Unlike Find,
        /// it keeps searching inside matching controls.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        // Opening a report shows its preview with the query values calculated; the designer
        // is off for update-only reports; Edit edits the report in its own object space.
        [Fact]
        public void OpeningAReportShowsItsCalculatedPreview()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // A report whose B1 holds the query formula, plus an update-only report committed with
            // it.
            var report = Report(os, definition, result);
            var locked = os.CreateObject<SpreadsheetReport>();
            locked.Name = "Locked";
            locked.UpdateOnly = true;
            os.CommitChanges();
            // The list uses its own object space, so both reports are fetched into it with
            // GetObject before selection.
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(SpreadsheetReport), true);
            var window = Queries.ShowInMain(app, list);
            var designer = Queries.Action<SimpleAction>(window, "actionShowReportDesigner");
            list.SetSelection(new[] { list.ObjectSpace.GetObject(locked) });
            // The designer action follows the selection: it is disabled for the update-only report
            // and enabled for the normal one.
            Assert.False(designer.Enabled);
            list.SetSelection(new[] { list.ObjectSpace.GetObject(report) });
            Assert.True(designer.Enabled);
            object shown = null;
            Drive(form =>
            {
                if (!(form is SpreadsheetPrintPreviewForm) || !form.Visible) return;
                // Column 1, row 0 of the preview sheet's grid is B1, so the preview has already
                // calculated the formula to 3.
                shown = Find<DataGridView>(Find<SpreadsheetControl>(form))[1, 0].Value;
                form.Close();
            }, () => window.GetController<ListViewProcessCurrentObjectController>().ProcessCurrentObjectAction.DoExecute());
            Assert.Equal("3", shown);
            Queries.WithPopup(app, popup =>
            {
                // Edit works in a separate object space from the list's. The change reaches the
                // list only through the popup's accept.
                Assert.NotSame(list.ObjectSpace, popup.View.ObjectSpace);
                ((SpreadsheetReport)popup.View.CurrentObject).Description = "Edited";
                popup.GetController<DialogController>().AcceptAction.DoExecute();
            }, () => Queries.Action<PopupWindowShowAction>(window, "actionSpreadsheetReportEdit").DoExecute());
            // After accept, the list's current object shows the edited description.
            Assert.Equal("Edited", ((SpreadsheetReport)list.CurrentObject).Description);
        }

        // The preview shows the report dates and a parameter's editor whole; the values
        // entered there change the preview's cells on Update.
        [Fact]
        public void PreviewTakesTheDatesAndParametersEntered()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            // The criteria needs the parameter "ct" and the shared report dates. With the
            // parameter naming one active user the count is 1, and it falls to 0 once the end date
            // is before the start date.
            var (definition, result) = Queries.Define(os, "UserName = CustomParameter('ct') And StartDate() < EndDate()");
            var report = Report(os, definition, result);
            // The report parameter's name must match the one in CustomParameter('ct') for the
            // entered value to reach the criteria.
            var parameter = os.CreateObject<SpreadsheetReportParameter>();
            parameter.Name = "ct";
            parameter.SpreadsheetReport = report;
            os.CommitChanges();
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(SpreadsheetReport), true);
            var window = Queries.ShowInMain(app, list);
            list.SetSelection(new[] { list.ObjectSpace.GetObject(report) });
            var shown = new System.Collections.Generic.List<object>();
            Drive(form =>
            {
                if (!(form is SpreadsheetPrintPreviewForm) || !form.Visible) return;
                var panel = Find<SpreadsheetReportParametersPanel>(form);
                var editor = Find<DevExpress.XtraEditors.TextEdit>(panel);
                var end = Find<DevExpress.XtraEditors.DateEdit>(form, "dtEndDate");
                // The parameter editor must lie wholly inside its panel, and the end-date editor
                // must have a height, so both can be used.
                Assert.True(editor.Height > 0 && editor.Bottom <= panel.Height && editor.Right <= panel.Width && end.Height > 0);
                editor.Text = "Ann";
                Find<Button>(form, "btnUpdate").PerformClick();
                shown.Add(Find<DataGridView>(Find<SpreadsheetControl>(form))[1, 0].Value);
                // Setting the end date a day before the shared start date makes StartDate() <
                // EndDate() false, so the second Update counts 0.
                end.EditValue = CustomCriteriaParametersHelper.Instance.StartDate.AddDays(-1);
                Find<Button>(form, "btnUpdate").PerformClick();
                shown.Add(Find<DataGridView>(Find<SpreadsheetControl>(form))[1, 0].Value);
                form.Close();
            }, () => window.GetController<ListViewProcessCurrentObjectController>().ProcessCurrentObjectAction.DoExecute());
            // Values read after each Update: first the one user named in the parameter, then none.
            Assert.Equal(new object[] { "1", "0" }, shown);
        }

        // New opens the designer on the new report; a typed cell is written and Enter moves down; a cell given a definition's result gets
        // its QUERYRESULT formula, View Results lists its rows, Update calculates it, Save As writes the values, Update Queries takes the definition's new
        // criteria, the parameters are edited in their own view, and Save stores the workbook.
        [Fact]
        public void DesignerWritesQueryFormulasAndSavesTheWorkbook()
        {
            var app = Queries.App();
            var (definition, result) = Queries.Define(app.CreateObjectSpace());
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(SpreadsheetReport), true);
            var window = Queries.ShowInMain(app, list);
            // New first asks for the report in a popup. Accepting it opens the spreadsheet
            // designer on the new report.
            Queries.WithPopup(app, popup =>
            {
                ((SpreadsheetReport)popup.View.CurrentObject).Name = "New";
                popup.GetController<DialogController>().AcceptAction.DoExecute();
            }, () => window.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null));
            // Exactly one designer form must be open; Single fails otherwise.
            var designer = Application.OpenForms.OfType<SpreadsheetReportDesigner>().Single();
            // The finally block closes the designer even when an assertion fails, so no form is
            // left for later tests.
            try
            {
                Assert.Equal("New", designer.ReportObject.Name);
                var sheet = Find<SpreadsheetControl>(designer);
                var grid = Find<DataGridView>(sheet);
                // Grid cell [0, 3] (column, row) is the sheet's [3, 0] (row, column): the fourth
                // row of column A.
                grid.CurrentCell = grid[0, 3];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "Total";
                // ProcessDialogKey with Enter commits the edit and moves down, so the current row
                // goes from 3 to 4.
                typeof(DataGridView).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { Keys.Enter });
                Assert.Equal(new object[] { "Total", 4 }, new[] { sheet.ActiveWorksheet[3, 0].Value, grid.CurrentCell.RowIndex });
                // Grid [1, 2] is sheet [2, 1]. Picking a definition and then a result writes the
                // QUERYRESULT formula into this current cell.
                grid.CurrentCell = grid[1, 2];
                Find<DevExpress.XtraEditors.LookUpEdit>(designer, "cmbDefinition").EditValue = definition.GlobalID;
                Find<DevExpress.XtraEditors.LookUpEdit>(designer, "cmbResult").EditValue = result.GlobalID;
                Assert.StartsWith("=QUERYRESULT(", sheet.ActiveWorksheet[2, 1].Formula);
                ContextMenuStrip menu = null;
                // The menu is captured from PopupMenuShowing. The right-click below is what raises
                // it.
                sheet.PopupMenuShowing += (s, e) => menu = e.Menu;
                // The protected OnCellMouseClick raiser is given a right-button click on column 1,
                // row 2, the formula cell.
                typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(1, 2, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "View Results").PerformClick();
                menu.Close();
                // View Results lists the formula's three rows in the main window.
                Assert.Equal(3, MainList(app).CollectionSource.GetCount());
                Find<Button>(designer, "btnUpdateParameters").PerformClick();
                // Update calculates the formula, and the sheet stores the count as a double, 3.0.
                Assert.Equal(3.0, sheet.ActiveWorksheet[2, 1].Value);
                var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
                // Save As shows a dialog titled "Save As" with a "Save" button. OpenFile types the
                // temp path there.
                OpenFile(copy, () => designer.Ribbon.Items.OfType<BarButtonItem>().Single(b => b.Name == "btnSaveAs").PerformClick(), "Save As", "Save");
                var values = new Workbook();
                values.LoadDocument(copy);
                File.Delete(copy);
                // The saved copy holds the calculated value in place of the formula.
                Assert.Equal(new object[] { false, 3.0 }, new[] { values.Worksheets[0][2, 1].HasFormula, values.Worksheets[0][2, 1].Value });
                // The criteria is changed in the designer's own object space, which Update Queries
                // reads.
                designer.ObjectSpace.GetObject(definition).AdditionalCriteria = "UserName = 'Ann'";
                designer.Ribbon.Items.OfType<BarButtonItem>().Single(b => b.Name == "btnUpdateQueries").PerformClick();
                // Update Queries rewrote the cell's formula with the definition's new criteria.
                Assert.Contains("UserName = 'Ann'", sheet.ActiveWorksheet[2, 1].Formula);
                var parameters = Find<DevExpress.XtraEditors.ButtonEdit>(designer, "btnManageParameters");
                Queries.WithPopup(app, popup =>
                {
                    Assert.Equal("SpreadsheetReport_DetailView_ParameterEditing", popup.View.Id);
                    var parameter = popup.View.ObjectSpace.CreateObject<SpreadsheetReportParameter>();
                    parameter.Name = "user";
                    parameter.SpreadsheetReport = (SpreadsheetReport)popup.View.CurrentObject;
                    popup.GetController<DialogController>().AcceptAction.DoExecute();
                }, () => parameters.PerformClick(parameters.Properties.Buttons[0]));
                // The edit's text reports how many parameters the report has.
                Assert.Equal("1 Parameters", parameters.Text);
                designer.Ribbon.Items.OfType<BarButtonItem>().Single(b => b.Name == "btnSave").PerformClick();
            }
            finally { designer.Close(); }
            // A fresh object space reads what Save stored: the rewritten formula in the workbook
            // and the one parameter.
            var saved = app.CreateObjectSpace().FindObject<SpreadsheetReport>(new BinaryOperator("Name", "New"));
            var stored = new Workbook();
            stored.LoadDocument(saved.Data, DocumentFormat.Xlsx);
            Assert.Contains("UserName = 'Ann'", stored.Worksheets[0][2, 1].Formula);
            Assert.Equal("user", saved.Parameters.Single().Name);
        }

        // Export never overwrites a file; the import action adds a report under an unused name
        // with its parameters and workbook, and selects it.
        [Fact]
        public void ReportsExportAndImportAsRepsFiles()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            var report = Report(os, definition, result);
            var parameter = os.CreateObject<SpreadsheetReportParameter>();
            parameter.Name = "user";
            // The parameter has type Other with an object type, so the import check covers both of
            // these fields.
            parameter.ParameterType = SpreadsheetReportParameter.SpreadsheetReportParameterType.Other;
            parameter.ObjectType = typeof(Staff);
            parameter.SpreadsheetReport = report;
            os.CommitChanges();
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                SpreadsheetReportImportExportHelper.ExportReport(Path.Combine(folder, "Monthly.reps"), report);
                // The second export to the same path doesn't overwrite the first. It writes
                // "Monthly (2).reps" next to it.
                SpreadsheetReportImportExportHelper.ExportReport(Path.Combine(folder, "Monthly.reps"), report);
                Assert.True(File.Exists(Path.Combine(folder, "Monthly (2).reps")));
                var list = app.CreateListView(app.CreateObjectSpace(), typeof(SpreadsheetReport), true);
                var action = Queries.Action<SingleChoiceAction>(Queries.Show(app, list), "actionImportExportSpreadsheetReport");
                // Importing the first file, whose report is named "Monthly", finds that name
                // taken, so the copy becomes "Monthly (2)".
                OpenFile(Path.Combine(folder, "Monthly.reps"), () => action.DoExecute(action.Items.Find("IMPORT")));
                // The import selects the new report, so it is the list's current object.
                var imported = (SpreadsheetReport)list.CurrentObject;
                Assert.Equal("Monthly (2)", imported.Name);
                // The workbook bytes and the parameter's name and object type come across
                // unchanged.
                Assert.Equal(report.Data, imported.Data);
                var copy = imported.Parameters.Single();
                Assert.Equal(new object[] { "user", typeof(Staff) }, new object[] { copy.Name, copy.ObjectType });
            }
            finally { Directory.Delete(folder, true); }
        }

        // A report without a workbook is not exported and leaves no empty file behind.
        [Fact]
        public void ExportOfAReportWithoutDataLeavesNoFile()
        {
            // The report is never given Data, so there is no workbook to export.
            var report = Queries.App().CreateObjectSpace().CreateObject<SpreadsheetReport>();
            report.Name = "Empty";
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".reps");
            // The export throws ArgumentNullException, and no file is left at the path.
            Assert.Throws<ArgumentNullException>(() => SpreadsheetReportImportExportHelper.ExportReport(file, report));
            Assert.False(File.Exists(file));
        }

        // Copy Report asks a name until an unused one is given, then stores the copy.
        [Fact]
        public void CopyReportAsksForAnUnusedName()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            var report = Report(os, definition, result);
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(SpreadsheetReport), true);
            var window = Queries.Show(app, list);
            // Copy is not available until a report is selected.
            Assert.False(Queries.Action<SimpleAction>(window, "actionCopySpreadsheetReport").Available);
            list.SetSelection(new[] { list.ObjectSpace.GetObject(report) });
            // The first answer is the existing name "Monthly", which is refused. The second,
            // "Copy", is unused and accepted.
            var answers = new System.Collections.Generic.Queue<string>(new[] { "Monthly", "Copy" });
            var prompts = new System.Collections.Generic.List<string>();
            Drive(form =>
            {
                var text = Find<TextBox>(form);
                // Only visible name prompts with a text box are handled. Tag marks a prompt
                // already answered, so it is not answered again on the next tick.
                if (text == null || !form.Visible || form.Tag != null || !form.Text.Contains("the new report")) return;
                form.Tag = prompts.Count;
                prompts.Add(form.Text);
                text.Text = answers.Dequeue();
                ((Button)form.AcceptButton).PerformClick();
            }, () => Queries.Action<SimpleAction>(window, "actionCopySpreadsheetReport").DoExecute());
            // Two prompts were shown. The second one begins with the name-taken message and
            // repeats the question.
            Assert.Equal(2, prompts.Count);
            Assert.StartsWith("A report with that name already exists", prompts[1]);
            // The stored copy carries the original workbook bytes.
            Assert.Equal(report.Data, app.CreateObjectSpace().FindObject<SpreadsheetReport>(new BinaryOperator("Name", "Copy")).Data);
        }

        // The parameters panel has an editor for each parameter type and stores the
        // entered values by name for CustomParameter('name').
        [Fact]
        public void ParametersPanelStoresTheEnteredValues()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var report = os.CreateObject<SpreadsheetReport>();
            // One parameter is made for each parameter type and named after it. Each gets custom
            // values and lookup members, so every editor kind has what it needs.
            foreach (var type in Enum.GetValues(typeof(SpreadsheetReportParameter.SpreadsheetReportParameterType)).Cast<SpreadsheetReportParameter.SpreadsheetReportParameterType>())
            {
                var parameter = os.CreateObject<SpreadsheetReportParameter>();
                parameter.Name = type.ToString();
                parameter.ParameterType = type;
                parameter.CustomValues = "North;South";
                parameter.ObjectType = typeof(Staff);
                parameter.DisplayMember = parameter.ValueMember = "UserName";
                parameter.SpreadsheetReport = report;
            }
            var panel = new SpreadsheetReportParametersPanel();
            panel.SetReport(report);
            var editors = All(panel).ToList();
            // The type is compared exactly because the other DevExpress editors here derive from
            // TextEdit. Only the plain String editor matches.
            editors.OfType<DevExpress.XtraEditors.TextEdit>().Single(e => e.GetType() == typeof(DevExpress.XtraEditors.TextEdit)).Text = "Ann";
            editors.OfType<DevExpress.XtraEditors.LookUpEdit>().Single().EditValue = "Bob";
            var combos = editors.OfType<DevExpress.XtraEditors.ComboBoxEdit>().ToList();
            // The PredefinedList combo's items come from CustomValues split at ';': "North;South"
            // gives two items.
            Assert.Equal(new object[] { "North", "South" }, combos.Single(c => c.Properties.Items.Contains("North")).Properties.Items);
            combos.Single(c => c.Properties.Items.Contains("North")).EditValue = "South";
            // UpdateParameters writes the entered values into the shared helper, keyed by
            // parameter name. The untouched Boolean stays false.
            panel.UpdateParameters();
            var values = CustomCriteriaParametersHelper.Instance;
            Assert.Equal(new object[] { "Ann", "Bob", "South", false }, new[] { values["String"], values["Other"], values["PredefinedList"], values["Boolean"] });
            // The criteria reads the value stored under "Other", one user name, so exactly one
            // user is counted.
            var (definition, result) = Queries.Define(os, "UserName = CustomParameter('Other')");
            result.CalculateResult(definition);
            Assert.Equal("1", result.Value);
        }

        // A negative value kept for a number parameter is shown again in its editor.
        [Fact]
        public void ParametersPanelShowsANegativeNumber()
        {
            var os = Queries.App().CreateObjectSpace();
            var report = os.CreateObject<SpreadsheetReport>();
            var parameter = os.CreateObject<SpreadsheetReportParameter>();
            parameter.Name = "Offset";
            parameter.ParameterType = SpreadsheetReportParameter.SpreadsheetReportParameterType.Integer;
            parameter.SpreadsheetReport = report;
            // The value is stored before SetReport, so the panel must fill its number editor from
            // the shared helper.
            CustomCriteriaParametersHelper.Instance["Offset"] = -3;
            var panel = new SpreadsheetReportParametersPanel();
            panel.SetReport(report);
            // NumericUpDown holds a decimal, so -3 comes back as -3m.
            Assert.Equal(-3m, All(panel).OfType<NumericUpDown>().Single().Value);
        }

        // In a comparison's view each query's results are linked from that query's results; the
        // comparison's view then shows the picked results with their values side by side.
        [Fact]
        public void ComparisonViewShowsBothQueriesResults()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            // The default definition's result counts 3, and the definition without criteria counts
            // 4.
            var (active, activeCount) = Queries.Define(os);
            var (all, allCount) = Queries.Define(os, null);
            var comparison = os.CreateObject<QueryComparison>();
            comparison.QueryOne = active;
            comparison.QueryTwo = all;
            var view = app.CreateDetailView(os, comparison);
            Queries.ShowInMain(app, view);
            // The two result lists are linked one after the other, each through the Link action of
            // its own nested list frame.
            foreach (var member in new[] { "QueryOneResults", "QueryTwoResults" })
                Queries.WithPopup(app, popup =>
                {
                    var candidates = (ListView)popup.View;
                    // The link popup offers just one candidate, the single result of that member's
                    // own query.
                    Assert.Equal(1, candidates.CollectionSource.GetCount());
                    candidates.SetSelection(candidates.CollectionSource.List);
                    popup.GetController<DialogController>().AcceptAction.DoExecute();
                }, () => Queries.Action<PopupWindowShowAction>(((DevExpress.ExpressApp.Editors.ListPropertyEditor)view.FindItem(member)).Frame, "Link").DoExecute());
            Assert.Equal(new[] { activeCount }, comparison.QueryOneResults);
            // A fresh detail view is built and its controls created, so the Self editor shows the
            // linked results.
            view = app.CreateDetailView(os, comparison);
            Queries.Show(app, view);
            view.CreateControls();
            var grid = Find<DataGridView>((Control)((DevExpress.ExpressApp.Editors.PropertyEditor)view.FindItem("Self")).Control);
            // Row 0 holds each query's result caption and value side by side: "Count" and 3 from
            // the first, "Count" and 4 from the second.
            Assert.Equal(new object[] { "Count", "3", "Count", "4" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            // Switching to a comparison without results empties the grid.
            view.CurrentObject = os.CreateObject<QueryComparison>();
            Assert.Equal(0, grid.Rows.Count);
        }

        /// <summary>Picks a file in the open-file (or save-file) dialog that the call shows.</summary>
        static void OpenFile(string path, Action call, string title = "Open", string button = "Open") => Drive(form =>
        {
            // Only a visible form with the expected title is filled. Tag marks the form once the
            // path is typed, so later ticks leave it alone.
            if (form.Text != title || !form.Visible || form.Tag != null) return;
            form.Tag = path;
            // The path goes into the first direct child that is exactly a ComboBox with DropDown
            // style; derived combo types are skipped.
            form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }, call);

        // A definition exported to an .oqd file is imported through the action: existing items
        // are listed in a Yes/No question; No imports nothing, Yes merges by GlobalID with no second copy.
        [Fact]
        public void QueryDefinitionsImportMergesAfterTheQuestion()
        {
            // The program's own application is used here because the test sets its Answer and
            // reads its Messages.
            var app = new ProgramApplication();
            app.LogOnAs();
            var os = app.CreateObjectSpace();
            var (definition, _) = Queries.Define(os);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".oqd");
            try
            {
                // Export must report success. The definition is renamed afterwards, so the file's
                // name differs from the stored one.
                Assert.True(QueryDefinitionImportExportHelper.ExportQueryDefinition(definition, app, file));
                definition.Name = "Renamed";
                os.CommitChanges();
                var list = app.CreateListView(app.CreateObjectSpace(), typeof(QueryDefinition), true);
                var import = Queries.Action<SingleChoiceAction>(Queries.Show(app, list), "actionImportExportQueryDefinitions");
                // With No as the answer, the question lists the existing item under its current
                // name "Renamed", and nothing is imported.
                app.Answer = DialogResult.No;
                OpenFile(file, () => import.DoExecute(import.Items.Find("IMPORT")));
                Assert.Contains("Renamed", app.Messages.Single());
                // Still only one definition exists, and it keeps the name "Renamed".
                Assert.Equal("Renamed", app.CreateObjectSpace().GetObjects<QueryDefinition>().Single().Name);
                app.Answer = DialogResult.Yes;
                OpenFile(file, () => import.DoExecute(import.Items.Find("IMPORT")));
                // With Yes, the import finishes with the success message.
                Assert.Equal("Import Completed Successfully.", app.Messages.Last());
                var stored = app.CreateObjectSpace().GetObjects<QueryDefinition>().Single();
                // The file's definition was merged into the existing one with the same GlobalID.
                // Its name and criteria were restored, and no second copy was made.
                Assert.Equal(new[] { "Users", "IsActive = true" }, new[] { stored.Name, stored.AdditionalCriteria });
            }
            finally { File.Delete(file); }
        }

        // The definitions list shows its grid inside the query parameters control, whose dates
        // are the shared report dates.
        [Fact]
        public void DefinitionsListShowsTheQueryParameters()
        {
            var app = Queries.App();
            Queries.Define(app.CreateObjectSpace());
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(QueryDefinition), true);
            Queries.ShowInMain(app, list);
            // The list's control is the QueryParametersControl, which hosts the definitions grid;
            // it holds one row.
            var control = Assert.IsType<QueryParametersControl>(list.Control);
            Assert.Equal(1, Find<DataGridView>(control).Rows.Count);
            // Setting the start-date editor updates the shared helper's StartDate, which the
            // report dates use.
            Find<DevExpress.XtraEditors.DateEdit>(control, "StartDate").EditValue = new DateTime(2022, 2, 1);
            Assert.Equal(new DateTime(2022, 2, 1), CustomCriteriaParametersHelper.Instance.StartDate);
        }
    
        /// <summary>
        /// A service provider that returns itself for every service type. ShowDialog shows the
        /// dialog modally, so Drive's timer can answer it.
        /// </summary>
        class EditorService : System.Windows.Forms.Design.IWindowsFormsEditorService, IServiceProvider
        {
            public object GetService(Type serviceType) => this;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
        }

        // The query pickers (their editors) set a report control's query from the chosen
        // definition and result.
        [Fact]
        public void QueryPickersSetTheReportControlsQuery()
        {
            var app = Queries.App();
            var os = app.CreateObjectSpace();
            var (definition, result) = Queries.Define(os);
            // The display format is set and committed so the check below can find it in the
            // label's details string.
            result.DisplayFormat = "n0";
            os.CommitChanges();
            var label = new XRQueryResult();
            var grid = new XRQueryPivotGrid();
            var report = new XafReport { ObjectSpace = os };
            report.AddControl(label);
            report.AddControl(grid);
            // Shared picker handler: it selects the first item of every list control in the form
            // and clicks OK. Forms without lists are skipped, and Tag marks a form already
            // handled.
            Action<Form> pick = form =>
            {
                if (!form.Visible || form.Tag != null) return;
                var lists = All(form).OfType<ListControl>().ToList();
                if (lists.Count == 0) return;
                form.Tag = 1;
                foreach (var list in lists) list.SelectedIndex = 0;
                All(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            object value = null;
            // The result picker returns "definition - result" and gives the label its query type.
            Drive(pick, () => value = new XRQueryResultEditor().EditValue(new Context { Instance = label }, new EditorService(), null));
            Assert.Equal("Users - Count", value);
            Assert.Equal(typeof(Staff), label.QueryDataType);
            report.CreateDocument();
            Assert.Equal("3", label.Text);
            // The ninth comma-separated field of the details string, with its quotes trimmed,
            // holds the result's display format, "n0".
            Assert.Equal("n0", label.QueryDetailsString.Split(',')[8].Trim('"'));
            // The pivot picker returns the definition's name and points the grid at the
            // definition's GlobalID.
            Drive(pick, () => value = new XRQueryPivotGridEditor().EditValue(new Context { Instance = grid }, new EditorService(), null));
            Assert.Equal("Users", value);
            Assert.Equal(definition.GlobalID, grid.QueryOid);
        }
    }
}
