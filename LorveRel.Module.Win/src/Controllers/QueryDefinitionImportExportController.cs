/*
 * Handles the Import / Export choice action on QueryDefinition views. Import lets the user pick
 * one or more .oqd files and checks every file for items that already exist, asking once whether
 * to continue if any do. It then imports each file and reports one combined result. Export needs
 * at least one selected definition and a target folder, writes one file per definition, and
 * reports the same way. The action and its two items, with Data "IMPORT" and "EXPORT", are built
 * in InitializeComponent, which the constructor runs before it sets the target type.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using System.Collections.Generic;
using DevExpress.ExpressApp.SystemModule;
using LorveRel.Module.Utils;
using System.Windows.Forms;
using System.IO;
using DevExpress.ExpressApp.Win.SystemModule;
using MilaRix;

namespace LorveRel.Module.Win.Controllers {
    using LorveRel.Module.BusinessObjects;

    // For more typical usage scenarios, be sure to check out http://documentation.devexpress.com/#Xaf/clsDevExpressExpressAppViewControllertopic.
    public partial class QueryDefinitionImportExportController : ViewController {
        public QueryDefinitionImportExportController() {
            InitializeComponent();
            // The controller only activates on views whose object type is QueryDefinition.
            TargetObjectType = typeof(LorveRel.Module.BusinessObjects.QueryDefinition);
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }
        private void actionImportExportQueryDefinitions_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {

            // Picks the branch from the Data string set on the choice items in
            // InitializeComponent, so any item other than "IMPORT" runs the export branch.
            if (e.SelectedChoiceActionItem.Data.Equals("IMPORT")) {
                using (OpenFileDialog fileDialog = new OpenFileDialog { Filter = "Query Definitions|*.oqd", Multiselect = true }) {
                    if (fileDialog.ShowDialog() == DialogResult.OK) {
                        List<string> duplicateItems = new List<string>();
                        
                        // Perform pre-import validation to find duplicate items
                        foreach (string fileName in fileDialog.FileNames) {
                            // Every file is checked before any file is imported, so one question
                            // covers the whole selection.
                            duplicateItems.AddRange(QueryDefinitionImportExportHelper.ImportItemsAlreadyExist(fileName, Application));
                        }

                        // If there were any duplicate items, ask the user if they want to continue with the import
                        if (duplicateItems.Count > 0) {
                            // Five or fewer duplicates are listed in the message, joined by
                            // String.Concat as the helper returned them; six or more get a generic
                            // message.
                            var response = (Application as WinApplication).GetUserChoice((duplicateItems.Count <= 5
                                 ? String.Format("The following items already exist in the database:\r\n{0}\r\nDo you want to import anyway?", String.Concat(duplicateItems))
                                 : "Many items you are trying to import already exist in the database.\r\nDo you want to import anyway?"),
                                 MessageBoxButtons.YesNo);

                            // Answering No returns before any file is imported, and it also skips
                            // the list refresh further down.
                            if (response == DialogResult.No) {
                                return;
                            }
                        }

                        // The user still wants to continue with the import
                        bool result = true;
                        // The compound &= evaluates the helper for every file, so the remaining
                        // files are still imported after a failure. Results true, false, true give
                        // an overall false.
                        foreach (string fileName in fileDialog.FileNames) {
                            result &= QueryDefinitionImportExportHelper.ImportQueryDefinitions(fileName, Application);
                        }

                        (Application as WinApplication).GetUserChoice(result
                                ? "Import Completed Successfully."
                                : "An error occurred while importing the Query Definitions. Please see the log file for more detail.",
                                MessageBoxButtons.OK);
                    }
                }
                
                // Refresh the List View to show the newly imported query definitions
                if (View is DevExpress.ExpressApp.ListView && (bool)Frame.GetController<RefreshController>().RefreshAction.Enabled) {
                    // Refresh, to get new items that are imported
                    Frame.GetController<RefreshController>().RefreshAction.DoExecute();
                }
                                
            }
            else {
                // Export
                if (View.SelectedObjects.Count == 0)
                    throw new UserFriendlyException("Please select at least one Query Definition before trying to export.");

                // Cancelling the folder dialog writes nothing and shows no message.
                using (FolderBrowserDialog folderDialog = new FolderBrowserDialog()) {
                    if (folderDialog.ShowDialog() == DialogResult.OK) {
                        bool result = true;
                        QueryDefinition queryDefinition;
                        foreach (object item in View.SelectedObjects) {
                            queryDefinition = item as QueryDefinition;
                            // The name is the sanitized Name plus the GlobalID in brackets, so two
                            // definitions with the same name get different files. For example,
                            // "Sales/Q1" with GlobalID g becomes "Sales_Q1(g).oqd" in the chosen
                            // folder.
                            String initialFileName = Path.Combine(folderDialog.SelectedPath, String.Format("{0}({1}).oqd", SanitizeFileName(queryDefinition.Name), (queryDefinition as AnalyticsBaseObject).GlobalID.ToString()));
                            // Any failed export makes the final message report an error, but every
                            // selected item is still attempted.
                            result &= QueryDefinitionImportExportHelper.ExportQueryDefinition(queryDefinition, Application, initialFileName);
                        }

                        (Application as WinApplication).GetUserChoice(result
                                ? "Export Completed Successfully."
                                : "An error occurred while exporting the Query Definitions. Please see the log file for more detail.",
                                MessageBoxButtons.OK);

                    }
                }
            }
        }
        /// <summary>
        /// Replaces every character that is invalid in a file name or a path with "_". A character
        /// that appears in both sets is just replaced a second time and finds nothing. Calling
        /// Replace on a null name throws.
        /// </summary>
        private String SanitizeFileName(String name) {
            String illegal = new String(Path.GetInvalidFileNameChars()) + new String(Path.GetInvalidPathChars());

            foreach (char c in illegal) {
                name = name.Replace(c.ToString(), "_");
            }

            return name;
        }
    }
}
