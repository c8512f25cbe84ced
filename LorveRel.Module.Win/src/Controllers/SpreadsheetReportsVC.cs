/*
 * Adds report actions to views of SpreadsheetReport objects and moves reports to and from XML
 * files. In list views, opening a row shows a print preview instead of a detail view. Creating a
 * report opens a popup, and accepting it opens the spreadsheet designer. The designer works in its
 * own object space: Save writes the document bytes into Data and commits that space, and closing
 * the designer refreshes the list. Export writes each selected report as a .reps XML file with
 * base64 Data and reflected parameter properties. Import builds new reports from those files and
 * renames them when their names are already taken.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using LorveRel.Module.BusinessObjects;
using DevExpress.ExpressApp.PivotGrid.Win;
using DevExpress.PivotGrid;
using DevExpress.ExpressApp.SystemModule;
using LorveRel.Module.Win.Controls;
using LorveRel.Module.Utils;
using System.Windows.Forms;
using System.IO;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;

namespace LorveRel.Module.Win.Controllers
{
    public class SpreadsheetReportsVC : ViewController
    {
        /// <summary>
        /// Container that owns the four actions built in InitializeComponent, so Dispose releases
        /// them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SimpleAction actionShowReportDesigner;
        private PopupWindowShowAction actionSpreadsheetReportEdit;
        private SingleChoiceAction actionImportExportSpreadsheetReport;
        private SimpleAction actionCopySpreadsheetReport;

        public SpreadsheetReportsVC()
        {
            InitializeComponent();
            // Restricts activation to views whose object type is SpreadsheetReport.
            TargetObjectType = typeof(SpreadsheetReport);
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            // Only list views hook row processing and the New action; SelectionChanged below is
            // hooked for any view.
            if (View is DevExpress.ExpressApp.ListView)
            {
                Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem += SpreadsheetReportsVC_CustomProcessSelectedItem;
                Frame.GetController<NewObjectViewController>().NewObjectAction.Execute += NewObjectAction_Execute;
            }
            View.SelectionChanged += SpreadsheetReportsVC_SelectionChanged;
        }

        void SpreadsheetReportsVC_SelectionChanged(object sender, EventArgs e)
        {
            // Reports flagged UpdateOnly cannot be opened in the designer. Enabled is keyed by
            // this controller's Name, so other controllers' enable or disable reasons for the same
            // action stay in force.
            if (View.CurrentObject != null && View.CurrentObject is SpreadsheetReport && (View.CurrentObject as SpreadsheetReport).UpdateOnly)
            {
                actionShowReportDesigner.Enabled[Name] = false;
            }
            else
            {
                actionShowReportDesigner.Enabled[Name] = true;
            }
        }

        void NewObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Shows the new report in a popup, and attaches a dialog controller whose Accept step
            // saves it and opens the designer.
            e.ShowViewParameters.Context = TemplateContext.PopupWindow;

            DialogController dc = new DialogController();
            dc.Accepting += dc_Accepting;
            e.ShowViewParameters.Controllers.Add(dc);
        }

        void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            (sender as DialogController).Window.View.ObjectSpace.CommitChanges();
            // The commit comes first so the designer's separate object space can load the new
            // report from the database.
            ShowSpreadsheetDesigner(e.AcceptActionArgs.CurrentObject as SpreadsheetReport);
        }

        void SpreadsheetReportsVC_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            // Marking the event handled stops the default detail view, so opening a row only
            // previews the stored spreadsheet.
            e.Handled = true;
            SpreadsheetReport report = e.InnerArgs.CurrentObject as SpreadsheetReport;
            if (report.Data == null)
            {
                throw new UserFriendlyException("This report doesn't contain any data.");
            }
            SpreadsheetPrintPreviewForm preview = new Controls.SpreadsheetPrintPreviewForm();
            preview.ShowPrintPreviewDialog(report);
        }

        public void ShowSpreadsheetDesigner(SpreadsheetReport report)
        {
            // The designer has its own object space. GetObject re-fetches the report there, so
            // designer edits are committed apart from the list view's space.
            SpreadsheetReportDesigner designer = new SpreadsheetReportDesigner();
            SpreadsheetReport selectedReport = designer.ObjectSpace.GetObject(report);
            designer.LoadReport(selectedReport);
            designer.SaveClicked += designer_SaveClicked;
            designer.ShowParametersView += designer_ShowParametersView;
            // Shown non-modally, with the main window form as owner.
            designer.Show((Application as WinApplication).MainWindow.Template as Form);
            designer.FormClosed += designer_FormClosed;
        }

        void designer_FormClosed(object sender, FormClosedEventArgs e)
        {
            var ctrl = Frame.GetController<RefreshController>();
            // Reloads the list so changes committed by the designer appear, but only when the
            // refresh action can run. The designer form is disposed afterwards.
            if (ctrl.RefreshAction.Active && ctrl.RefreshAction.Enabled)
            {
                ctrl.RefreshAction.DoExecute();
            }
            (sender as SpreadsheetReportDesigner).Dispose();
        }

        void designer_ShowParametersView(object sender, EventArgs e)
        {
            // The nested space is a child of the designer's space. Accepting the parameter dialog
            // (SaveOnAccept) pushes the edits into the designer's space only; they reach the
            // database when the designer saves.
            IObjectSpace nestedSpace = (sender as SpreadsheetReportDesigner).ObjectSpace.CreateNestedObjectSpace();
            DetailView view = Application.CreateDetailView(nestedSpace, "SpreadsheetReport_DetailView_ParameterEditing", true, nestedSpace.GetObject((sender as SpreadsheetReportDesigner).ReportObject));
            ShowViewParameters svp = new ShowViewParameters(view);
            svp.TargetWindow = TargetWindow.NewModalWindow;
            svp.NewWindowTarget = NewWindowTarget.Separate;
            svp.Context = TemplateContext.PopupWindow;
            DialogController dc = new DialogController() { SaveOnAccept = true };
            svp.Controllers.Add(dc);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, null));
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            if (View is DevExpress.ExpressApp.ListView)
            {
                View.SelectionChanged -= SpreadsheetReportsVC_SelectionChanged;
                Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem -= SpreadsheetReportsVC_CustomProcessSelectedItem;
                Frame.GetController<NewObjectViewController>().NewObjectAction.Execute -= NewObjectAction_Execute;
            }
            base.OnDeactivated();
        }

        private void actionShowReportDesigner_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ShowSpreadsheetDesigner(View.CurrentObject as SpreadsheetReport);
        }

        private void designer_SaveClicked(object sender, EventArgs e)
        {
            (sender as SpreadsheetReportDesigner).ReportObject.Data = (sender as SpreadsheetReportDesigner).SaveDocument();
            (sender as SpreadsheetReportDesigner).ObjectSpace.CommitChanges();
        }

        private void actionSpreadsheetReportEdit_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The popup edits the current report in a new, independent object space.
            IObjectSpace nestedSpace = Application.CreateObjectSpace();
            e.View = Application.CreateDetailView(nestedSpace, nestedSpace.GetObject(View.CurrentObject));
            // When the popup closes, the list's object space is refreshed so it picks up what the
            // popup committed.
            e.View.Closed += View_Closed;
        }

        void View_Closed(object sender, EventArgs e)
        {
            (sender as DevExpress.ExpressApp.View).Closed -= View_Closed;
            View.ObjectSpace.Refresh();
        }

        private void actionImportExportSpreadsheetReport_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Export selected reports
            if (e.SelectedChoiceActionItem.Data.Equals("EXPORT"))
            {
                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    if (fbd.ShowDialog() == DialogResult.OK)
                    {
                        foreach (SpreadsheetReport report in View.SelectedObjects)
                        {
                            // Each report goes to "<Name>.reps" in the chosen folder. ExportReport
                            // switches to a numbered file name instead of overwriting.
                            SpreadsheetReportImportExportHelper.ExportReport(Path.Combine(fbd.SelectedPath, report.Name + ".reps"), report);
                        }
                        (Application as WinApplication).GetUserChoice(string.Format("The selected reports were exported successfully to {0}", fbd.SelectedPath), MessageBoxButtons.OK);
                    }
                }
            }
            // Import reports
            else
            {
                using (OpenFileDialog ofd = new OpenFileDialog() { Filter = "Spreadsheet Reports (*.reps)|*.reps" })
                {
                    ofd.Multiselect = true;
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // Every chosen file is imported into this one space. ImportReportCore
                        // commits after each file, so files already imported stay saved if a later
                        // one fails.
                        using (IObjectSpace space = Application.CreateObjectSpace())
                        {
                            SpreadsheetReport sr = null;
                            foreach (string path in ofd.FileNames)
                            {
                                sr = SpreadsheetReportImportExportHelper.ImportReport(path, space);
                            }
                            // sr holds the last file's report. After the refresh it is looked up
                            // in the list's space and made the current row.
                            RefreshView();
                            View.CurrentObject = View.ObjectSpace.GetObject<SpreadsheetReport>(sr);
                            (Application as WinApplication).GetUserChoice("The report(s) were imported successfully", MessageBoxButtons.OK);
                        }
                    }
                }
            }
        }

        private void RefreshView()
        {
            // Runs the refresh action only when it is active.
            var ctrl = Frame.GetController<RefreshController>().RefreshAction;
            if (ctrl.Active)
            {
                ctrl.DoExecute();
            }
        }

        private void actionCopySpreadsheetReport_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Cloning happens in a separate object space, so nothing reaches the list's space
            // until the commit below.
            using (IObjectSpace space = Application.CreateObjectSpace())
            {
                SpreadsheetReport report = space.GetObject(View.CurrentObject) as SpreadsheetReport;
                Cloner cloner = new Cloner();
                SpreadsheetReport cloned = cloner.CloneTo(report, typeof(SpreadsheetReport)) as SpreadsheetReport;

                string newReportName = string.Empty;
                bool invalidNameEntered = false;
                // Repeats until a name is entered that no existing report uses. An empty answer
                // also repeats. Example: entering "Sales" when "Sales" exists sets the flag,
                // clears the name, and asks again with the "already exists" message.
                while (newReportName == string.Empty)
                {
                    newReportName = MilaRix.Win.CustomControls.InputBox.Show(
                        invalidNameEntered ?
                            "A report with that name already exists. Enter the name of the new report:" :
                            "Enter the name of the new report:");

                    // A report with that name already exists
                    if (space.FindObject<SpreadsheetReport>(new DevExpress.Data.Filtering.BinaryOperator("Name", newReportName)) != null)
                    {
                        invalidNameEntered = true;
                        // Don't allow the user to leave the name blank. The inputbox will popup again.
                        newReportName = string.Empty;
                    }
                }
                // The clone takes the checked name and is committed, then the list is refreshed to
                // show it.
                cloned.Name = newReportName;
                cloned.Save();
                space.CommitChanges();

                Frame.GetController<RefreshController>().RefreshAction.DoExecute();
            } 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the Import and Export items' Data strings matter to the Execute handler.
        /// ItemIsOperation makes picking an item run the action at once. Import/Export sets no
        /// selection dependency, so export works on several selected reports.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ChoiceActionItem importItem = new ChoiceActionItem();
            ChoiceActionItem exportItem = new ChoiceActionItem();
            this.actionShowReportDesigner = new SimpleAction(this.components);
            this.actionSpreadsheetReportEdit = new PopupWindowShowAction(this.components);
            this.actionImportExportSpreadsheetReport = new SingleChoiceAction(this.components);
            this.actionCopySpreadsheetReport = new SimpleAction(this.components);
            // 
            // actionShowReportDesigner
            // 
            this.actionShowReportDesigner.Caption = "Show Report Designer";
            this.actionShowReportDesigner.Category = "Reports";
            this.actionShowReportDesigner.ConfirmationMessage = null;
            this.actionShowReportDesigner.Id = "actionShowReportDesigner";
            this.actionShowReportDesigner.ImageName = "MenuBar_ShowReportDesigner";
            this.actionShowReportDesigner.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.actionShowReportDesigner.ToolTip = null;
            this.actionShowReportDesigner.Execute += new SimpleActionExecuteEventHandler(this.actionShowReportDesigner_Execute);
            // 
            // actionSpreadsheetReportEdit
            // 
            this.actionSpreadsheetReportEdit.AcceptButtonCaption = null;
            this.actionSpreadsheetReportEdit.CancelButtonCaption = null;
            this.actionSpreadsheetReportEdit.Caption = "Edit";
            this.actionSpreadsheetReportEdit.Category = "Edit";
            this.actionSpreadsheetReportEdit.ConfirmationMessage = null;
            this.actionSpreadsheetReportEdit.Id = "actionSpreadsheetReportEdit";
            this.actionSpreadsheetReportEdit.ImageName = "MenuBar_Edit";
            this.actionSpreadsheetReportEdit.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.actionSpreadsheetReportEdit.ToolTip = null;
            this.actionSpreadsheetReportEdit.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.actionSpreadsheetReportEdit_CustomizePopupWindowParams);
            // 
            // actionImportExportSpreadsheetReport
            // 
            this.actionImportExportSpreadsheetReport.Caption = "Import / Export Reports";
            this.actionImportExportSpreadsheetReport.Category = "RecordEdit";
            this.actionImportExportSpreadsheetReport.ConfirmationMessage = null;
            this.actionImportExportSpreadsheetReport.Id = "actionImportExportSpreadsheetReport";
            this.actionImportExportSpreadsheetReport.ImageName = "ActionReportIE";
            importItem.Caption = "Import Report";
            importItem.Data = "IMPORT";
            importItem.ImageName = "ActionImportReport";
            importItem.Shortcut = null;
            importItem.ToolTip = null;
            exportItem.Caption = "Export Report";
            exportItem.Data = "EXPORT";
            exportItem.ImageName = "ActionExportReport";
            exportItem.Shortcut = null;
            exportItem.ToolTip = null;
            this.actionImportExportSpreadsheetReport.Items.Add(importItem);
            this.actionImportExportSpreadsheetReport.Items.Add(exportItem);
            this.actionImportExportSpreadsheetReport.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            this.actionImportExportSpreadsheetReport.ToolTip = null;
            this.actionImportExportSpreadsheetReport.Execute += new SingleChoiceActionExecuteEventHandler(this.actionImportExportSpreadsheetReport_Execute);
            // 
            // actionCopySpreadsheetReport
            // 
            this.actionCopySpreadsheetReport.Caption = "Copy Report";
            this.actionCopySpreadsheetReport.ConfirmationMessage = null;
            this.actionCopySpreadsheetReport.Id = "actionCopySpreadsheetReport";
            this.actionCopySpreadsheetReport.ImageName = "BO_CopyReport";
            this.actionCopySpreadsheetReport.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.actionCopySpreadsheetReport.ToolTip = null;
            this.actionCopySpreadsheetReport.Execute += new SimpleActionExecuteEventHandler(this.actionCopySpreadsheetReport_Execute);
            // 
            // SpreadsheetReportsVC
            // 
            this.Actions.Add(this.actionShowReportDesigner);
            this.Actions.Add(this.actionSpreadsheetReportEdit);
            this.Actions.Add(this.actionImportExportSpreadsheetReport);
            this.Actions.Add(this.actionCopySpreadsheetReport);
        }
    }

    /// <summary>
    /// Helper class for exporting and importing report data files
    /// </summary>
    public class SpreadsheetReportImportExportHelper
    {
        /// <summary>
        /// Creates a new report from the passed in report data.
        /// </summary>
        public static SpreadsheetReport ImportReportCore(string data, IObjectSpace space)
        {
            // With no resolver, no external DTDs or entities are fetched while parsing.
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(data);

            // The report is created in the caller's space and committed at the end of this method.
            SpreadsheetReport sr = space.CreateObject<SpreadsheetReport>();

            // The Data and Name elements must be present; a missing one makes the InnerText access
            // throw.
            sr.Data = Convert.FromBase64String(xmlDoc.SelectSingleNode("SpreadsheetReport/Data").InnerText);
            sr.Name = GetUnusedReportName(xmlDoc.SelectSingleNode("SpreadsheetReport/Name").InnerText, space);
            // A missing or empty ReportID leaves default(Guid). Other text must be a valid Guid
            // string.
            sr.ReportID = xmlDoc.SelectSingleNode("SpreadsheetReport/ReportID") != null && !string.IsNullOrEmpty(xmlDoc.SelectSingleNode("SpreadsheetReport/ReportID").InnerText) ? new Guid(xmlDoc.SelectSingleNode("SpreadsheetReport/ReportID").InnerText) : default(Guid);
            // Dates are parsed with the current culture. Export writes them without seconds, so an
            // imported date is exact only to the minute.
            sr.ModifiedDate = xmlDoc.SelectSingleNode("SpreadsheetReport/ModifiedDate") != null ? Convert.ToDateTime(xmlDoc.SelectSingleNode("SpreadsheetReport/ModifiedDate").InnerText) : DateTime.MinValue;
            sr.VersionDate = xmlDoc.SelectSingleNode("SpreadsheetReport/VersionDate") != null ? Convert.ToDateTime(xmlDoc.SelectSingleNode("SpreadsheetReport/VersionDate").InnerText) : DateTime.MinValue;
            sr.VersionNumber = xmlDoc.SelectSingleNode("SpreadsheetReport/VersionNumber") != null ? xmlDoc.SelectSingleNode("SpreadsheetReport/VersionNumber").InnerText : "";
            // Reads "true"/"false" as written by export; a missing element means NotFavorite.
            sr.Favorite = xmlDoc.SelectSingleNode("SpreadsheetReport/Favorite") != null ? Convert.ToBoolean(xmlDoc.SelectSingleNode("SpreadsheetReport/Favorite").InnerText) == true ? MilaRix.Enumerations.ReportFavorite.Favorite : MilaRix.Enumerations.ReportFavorite.NotFavorite : MilaRix.Enumerations.ReportFavorite.NotFavorite;
            // Parameters
            foreach (System.Xml.XmlNode paramNode in xmlDoc.SelectNodes("SpreadsheetReport/Parameters/Parameter"))
            {
                // One new parameter object per Parameter element. Its Property children are
                // applied by reflection and then it is added to the report.
                SpreadsheetReportParameter sp = space.CreateObject<SpreadsheetReportParameter>();
                foreach (System.Xml.XmlNode propNode in paramNode.SelectNodes("Property"))
                {
                    // Both attributes must exist on each Property element, or the indexer returns
                    // null and the access throws.
                    string propertyName = propNode.Attributes["Name"].InnerText;
                    string propertyValue = propNode.Attributes["Value"].InnerText;
                    SetPropertyValue(propertyName, propertyValue, sp);
                }
                sr.Parameters.Add(sp);
            }

            space.CommitChanges();

            return sr;
        }

        /// <summary>
        /// Imports a report from the specified file.
        /// </summary>
        public static SpreadsheetReport ImportReport(string filename, IObjectSpace space)
        {
            string importData = File.ReadAllText(filename);
            return ImportReportCore(importData, space);
        }

        /// <summary>
        /// Imports a parameter value from Xml data
        /// </summary>
        private static void SetPropertyValue(string pname, string pval, SpreadsheetReportParameter p)
        {
            // Empty values keep the property's default. Export writes null as empty text, so nulls
            // round-trip this way. The "SpreadsheetReport" property is skipped because its
            // exported text is only the object's ToString; the link is made by Parameters.Add
            // instead.
            if (string.IsNullOrEmpty(pval) || pname.Equals("SpreadsheetReport"))
            {
                return;
            }
            // pname must be a public property of the parameter type; otherwise GetProperty returns
            // null and this line throws.
            Type pType = p.GetType().GetProperty(pname).PropertyType;
            object pValue = pval;
            if (typeof(Enum).IsAssignableFrom(pType))
            {
                // Enums are parsed by member name, which is what Convert.ToString wrote on export.
                pValue = Enum.Parse(pType, pval);
            }
            else if (typeof(DateTime).IsAssignableFrom(pType))
            {
                pValue = DateTime.Parse(pval);
            }
            else if (pType == typeof(Type))
            {
                // Type values are resolved from their exported name through ReflectionHelper. All
                // other types go through Convert.ChangeType.
                pValue = ReflectionHelper.GetType(pval);
            }
            else
            {
                pValue = Convert.ChangeType(pval, pType);
            }
            ReflectionHelper.SetMemberValue(p, pname, pValue);
        }

        /// <summary>
        /// Creates a reports data file.
        /// </summary>
        public static void ExportReport(string filename, SpreadsheetReport report)
        {
            // Fixed element order for the file. Parameters is filled with one child per parameter,
            // and Data is filled last.
            string buildData = @"<SpreadsheetReport>
                                <ReportID />
                                <Name />
                                <Favorite />
                                <ModifiedDate />
                                <VersionDate />
                                <VersionNumber />
                                <Parameters />
                                <Data />
                            </SpreadsheetReport>";

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(buildData);

            xmlDoc.SelectSingleNode("SpreadsheetReport/Name").InnerText = report.Name;
            xmlDoc.SelectSingleNode("SpreadsheetReport/ReportID").InnerText = report.ReportID.ToString();
            xmlDoc.SelectSingleNode("SpreadsheetReport/Favorite").InnerText = report.Favorite == MilaRix.Enumerations.ReportFavorite.Favorite ? "true" : "false";
            // A culture-dependent long format without seconds; import reads it back with
            // Convert.ToDateTime.
            xmlDoc.SelectSingleNode("SpreadsheetReport/ModifiedDate").InnerText = report.ModifiedDate.ToString("dddd, MMMM d, yyyy h:mm tt");
            xmlDoc.SelectSingleNode("SpreadsheetReport/VersionDate").InnerText = report.VersionDate.ToString("dddd, MMMM d, yyyy h:mm tt");
            xmlDoc.SelectSingleNode("SpreadsheetReport/VersionNumber").InnerText = report.VersionNumber;

            // Parameters
            System.Xml.XmlNode paramsNode = xmlDoc.SelectSingleNode("SpreadsheetReport/Parameters");
            foreach (SpreadsheetReportParameter param in report.Parameters)
            {
                System.Xml.XmlNode parameterNode = xmlDoc.CreateElement("Parameter");
                paramsNode.AppendChild(parameterNode);
                // Every public property that can be both read and written is exported except Data.
                // Each one becomes a Property element holding Name and Value attributes.
                foreach (System.Reflection.PropertyInfo pi in param.GetType().GetProperties())
                {
                    if (pi.CanWrite && pi.CanRead
                        && pi.Name != "Data")
                    {
                        System.Xml.XmlNode propNode = xmlDoc.CreateElement("Property");

                        System.Xml.XmlAttribute attName = xmlDoc.CreateAttribute("Name");
                        attName.InnerText = pi.Name;
                        propNode.Attributes.Append(attName);
                        System.Xml.XmlAttribute attValue = xmlDoc.CreateAttribute("Value");
                        // Convert.ToString turns null into an empty string, which import then
                        // skips.
                        attValue.InnerText = Convert.ToString(pi.GetValue(param, new object[] { }));
                        propNode.Attributes.Append(attValue);

                        parameterNode.AppendChild(propNode);
                    }
                }
            }

            // report.Data must not be null; Convert.ToBase64String throws on null.
            string data = Convert.ToBase64String(report.Data);
            xmlDoc.SelectSingleNode("SpreadsheetReport/Data").InnerText = data;
            // The target path is unused, so the overwrite flag (false) never replaces an existing
            // file.
            using (StreamWriter writer = new StreamWriter(GetUnusedFilePath(filename), false))
            {
                writer.Write(xmlDoc.InnerXml);
            }
        }

        /// <summary>
        /// Gets an unused file path if one already exists with the same name at the target location
        /// </summary>
        private static string GetUnusedFilePath(string path)
        {
            // Example: if "Sales.reps" exists, it tries "Sales (2).reps", then "Sales (3).reps",
            // and so on until a name is free.
            if (!File.Exists(path))
            {
                return path;
            }
            string directory = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            int increment = 2;
            while (File.Exists(path))
            {
                path = Path.Combine(directory, string.Format("{0} ({1}){2}", name, increment, ext));
                increment++;
            }
            return path;
        }

        /// <summary>
        /// Same numbering as for file paths, always built from the original name. "Sales" becomes
        /// "Sales (2)", then "Sales (3)", never "Sales (2) (3)".
        /// </summary>
        private static string GetUnusedReportName(string name, IObjectSpace space)
        {
            string originalName = name;
            int increment = 2;
            while (space.FindObject<SpreadsheetReport>(new DevExpress.Data.Filtering.BinaryOperator("Name", name)) != null)
            {
                name = string.Format("{0} ({1})", originalName, increment);
                increment++;
            }
            return name;
        }
    }
}
