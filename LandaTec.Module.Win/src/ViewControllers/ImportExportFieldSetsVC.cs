/*
 * Adds an Import / Export choice action to the field-set list view that runs a backup-restore
 * manager on a background worker against an Excel file chosen by the user. The Execute handler
 * picks the file and fills typeList, operation and filepath, which worker_DoWork later reads, so
 * they must be assigned before RunWorkerAsync. Status text from the manager is posted back to the
 * UI thread as the caption of a progress indicator. Cancelling the file dialog returns before the
 * indicator is created or the worker starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using DorriTia.Models;
using DorriTia.Utils;
using MilaRix.Win.Utils;
using DevExpress.Data.Filtering;
using LandaTec.Module.Models.FieldSets;
using DevExpress.XtraBars;
using MilaRix.Win;
using System.Reflection;
using System.Windows.Forms;
using MilaRix.Utils;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Win.ViewControllers {
    public partial class ImportExportFieldSetsVC : DevExpress.ExpressApp.ViewController {
        /// <summary>
        /// A new manager is created for each run and disposed by worker_DoWork when that run ends.
        /// </summary>
        AdvancedBackupRestoreManager manager;
        BarItemLink infoLink;
        /// <summary>
        /// Captured on the UI thread in the Execute handler so manager_InfoUpdated can post caption
        /// changes back to it.
        /// </summary>
        System.Threading.SynchronizationContext uiContext;
        List<ImportExportType> typeList;
        ImportExportOperation operation;
        string filepath;

        public ImportExportFieldSetsVC() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewId = "FieldSet_ListView";
        }

        private void actionImportExportFieldSets_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            OmegaBackgroundWorker worker =  new OmegaBackgroundWorker {
                CompletionMessage = "Import / Export Completed Successfully"
            };
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);

            IObjectSpace space = Application.CreateObjectSpace();

            // Data holds the string set on the choice item, so any item other than EXPORT takes
            // the import branch.
            if (e.SelectedChoiceActionItem.Data as string == "EXPORT") {
                using (SaveFileDialog dialog = new SaveFileDialog()) {
                    dialog.Filter = "Excel File |*.xls";
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        // The FieldSet entry's Criterion limits export to the selected rows: with
                        // one selected row it matches the current object's Oid, otherwise it is an
                        // OR with one Oid comparison per selected row, so two rows give (Oid = a)
                        // Or (Oid = b).
                        ImportExportType type = space.CreateObject<ImportExportType>();
                        type.Include = true;
                        type.TypeName = typeof(FieldSet).FullName;
                        type.Name = "TEMP - FieldSet Export";

                        CriteriaOperator op = null;
                        if (View.SelectedObjects.Count == 1) {
                            op = new BinaryOperator("Oid", (View.CurrentObject as BaseObject).Oid);
                        }
                        else {
                            List<CriteriaOperator> opList = new List<CriteriaOperator>();
                            foreach (BaseObject obj in View.SelectedObjects) {
                                opList.Add(new BinaryOperator("Oid", obj.Oid));
                            }
                            op = new GroupOperator(GroupOperatorType.Or, opList.ToArray());
                        }

                        type.Criterion = op.ToString();

                        manager = new AdvancedBackupRestoreManager(Application);
                        manager.InfoUpdated += new BackupInfoEventHandler(manager_InfoUpdated);

                        List<ImportExportType> types = new List<ImportExportType>();
                        Assembly temp = Assembly.GetAssembly(typeof(FieldSet));
                        // Every other BaseObject type in the FieldSet assembly is added with
                        // Include set and no Criterion assigned; the FieldSet entry is appended
                        // last.
                        foreach (Type xtype in temp.GetTypes()) {
                            if (typeof(BaseObject).IsAssignableFrom(xtype) && xtype != typeof(FieldSet)) {
                                ImportExportType newType = space.CreateObject<ImportExportType>();
                                newType.Name = "TEMP - " + xtype.Name;
                                newType.TypeName = xtype.FullName;
                                newType.Include = true;
                                types.Add(newType);
                            }
                        }
                        types.Add(type);

                        typeList = types;
                        operation = ImportExportOperation.Export;
                        filepath = dialog.FileName;
                    }
                    else {
                        return;
                    }
                }
            }
            else {
                using (OpenFileDialog dialog = new OpenFileDialog()) {
                    dialog.Filter = "Excel File |*.xls";
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        manager = new AdvancedBackupRestoreManager(Application);
                        manager.InfoUpdated += new BackupInfoEventHandler(manager_InfoUpdated);
                        // Import uses the type list stored on the ImportExportWizardItem from the
                        // new object space, copied into a new list.
                        ImportExportWizardItem item = ImportExportWizardItem.GetInstance(space);
                        List<ImportExportType> types = new List<ImportExportType>();
                        types.AddRange(item.ImportExportType);
                        typeList = types;
                        operation = ImportExportOperation.Import;
                        filepath = dialog.FileName;
                    }
                    else {
                        return;
                    }
                }
            }

            // These steps come last so every field that the worker and InfoUpdated read is already
            // assigned when the worker starts.
            infoLink = ProgressBarManager.CreateIndicator(worker, "Import / Export");
            uiContext = System.Threading.SynchronizationContext.Current;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Raised on the worker thread; the caption is set on the UI thread.
        /// </summary>
        void manager_InfoUpdated(object sender, string status) {
            uiContext.Post(delegate { infoLink.Caption = status; }, null);
        }

        /// <summary>
        /// Runs on the worker thread using the fields set in the Execute handler; a failure is
        /// stored on the worker, and the manager is disposed whether or not the operation fails.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                manager.PerformImportExport(typeList, operation, filepath, "", ImportExportWizardItem.DataSourceType.Excel);
            } catch (Exception ex) {
                Tracing.Tracer.LogError(ex);
                (sender as OmegaBackgroundWorker).Exception = ex;
            } finally {
                manager.Dispose();
            }
        }
    }
}
