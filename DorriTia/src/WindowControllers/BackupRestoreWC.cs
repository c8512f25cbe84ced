/*
 * Main-window controller with two Tools actions. Import/Export opens a wizard detail view in a new
 * window. Committing that view's object space sets a shared flag, and on close, if set, a
 * background worker runs the import/export manager, posting its status text back to the UI thread
 * onto a progress indicator. Create Type List, enabled only under an attached debugger, writes the
 * model's classes and their members, each level sorted by caption, to a spreadsheet file the user
 * picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using System.Security.Principal;
using DevExpress.ExpressApp.Utils;
using DorriTia.Utils;
using MilaRix.Win.Utils;
using DorriTia.Models;
using MilaRix.Utils;
using DorriTia.Properties;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.IO;
using DorriTia.com.zalsato.backup;
using DevExpress.Xpo;

namespace DorriTia.WindowControllers
{
    public class BackupRestoreWC : WindowController
    {
        #region constructor

        public BackupRestoreWC()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        #endregion

        #region fields

        /// <summary>
        /// Set by ObjectSpace_Committed and read by view_Closed, so a wizard closed without saving
        /// starts no work.
        /// </summary>
        bool accepted = false;

        #endregion

        #region Event handlers

        #region Action executions

        void actionBackup_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Cleared so that a flag left over from an earlier wizard cannot trigger a run for
            // this one.
            accepted = false;
            //Create an object for our detail view
            IObjectSpace os = Application.CreateObjectSpace();
            ImportExportWizardItem wizobj = ImportExportWizardItem.GetInstance(os);
            wizobj.LastRun = DateTime.Now;
            DetailView dv = Application.CreateDetailView(os, wizobj);

            //Show the view in the form
            e.ShowViewParameters.CreatedView = dv;
            e.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
            e.ShowViewParameters.Context = "WizardDetailViewForm";

            //If we click OK on the view, do the operation
            dv.ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
            // view_Closed checks the flag that Committed set, so the work starts only after the
            // window is gone and only if the user saved.
            dv.Closed += new EventHandler(view_Closed);
        }

        void view_Closed(object sender, EventArgs e)
        {
            try
            {
                if (accepted)
                {
                    OmegaBackgroundWorker worker = new OmegaBackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    string infomessage = CaptionHelper.GetLocalizedText("Messages", "BackupRestoreIndicator");
                    // The sender is the closed view; its wizard object's Operation picks the
                    // finish text, Import giving RestoreComplete and Export giving BackupComplete.
                    string completionmessage = ((sender as DevExpress.ExpressApp.View).CurrentObject as ImportExportWizardItem).Operation == ImportExportOperation.Import ?
                        CaptionHelper.GetLocalizedText("Messages", "RestoreComplete") :
                            CaptionHelper.GetLocalizedText("Messages", "BackupComplete");
                    worker.CompletionMessage = completionmessage;
                    // The returned link is kept so this run's status updates go to its own
                    // indicator.
                    BarItemLink infoLink = ProgressBarManager.CreateIndicator(worker, infomessage);
                    // The run's own indicator and the UI context travel with the worker so status
                    // updates reach the right caption on the UI thread.
                    worker.RunWorkerAsync(new object[] { infoLink, System.Threading.SynchronizationContext.Current });
                }
            }
            finally
            {
                // Runs even if creating or starting the worker throws, so the next wizard always
                // starts from false.
                accepted = false;
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Unpacks the array built in view_Closed: index 0 is the indicator link, index 1
                // is the UI thread's synchronization context.
                object[] state = (object[])e.Argument;
                BarItemLink link = (BarItemLink)state[0];
                System.Threading.SynchronizationContext uiContext = (System.Threading.SynchronizationContext)state[1];
                // The manager is disposed when PerformImportExport returns or throws.
                using (AdvancedBackupRestoreManager manager = new AdvancedBackupRestoreManager(Application))
                {
                    manager.InfoUpdated += delegate(object s, string status)
                    {
                        // Post queues the caption change on the UI thread without blocking the
                        // worker; each queued delegate captures its own status string.
                        uiContext.Post(delegate(object unused) { manager_InfoUpdated(link, status); }, null);
                    };
                    manager.PerformImportExport();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and stored on the worker rather than leaving DoWork.
                Tracing.Tracer.LogError(ex);
                (sender as OmegaBackgroundWorker).Exception = ex;
            }
        }

        /// <summary>
        /// Posted to the UI thread while the manager runs; sender is the indicator of the run
        /// that reported the status.
        /// </summary>
        void manager_InfoUpdated(object sender, string status)
        {
            ((BarItemLink)sender).Caption = status;
        }

        /// <summary>
        /// Raised when the wizard view's object space saves, which marks the wizard as accepted.
        /// </summary>
        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            accepted = true;
        }

        void actionCreateTypeList_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The chosen file name is passed to the worker as a string, so disposing the dialog
            // does not affect the run.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    OmegaBackgroundWorker worker = new OmegaBackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(typelistworker_dowork);
                    string message = CaptionHelper.GetLocalizedText("Messages", "CreatingTypesList");
                    worker.CompletionMessage = CaptionHelper.GetLocalizedText("Messages", "CreatingTypesListComplete");
                    ProgressBarManager.CreateIndicator(worker, message);
                    worker.RunWorkerAsync(dlg.FileName);
                }
            }
        }

        void typelistworker_dowork(object sender, DoWorkEventArgs e)
        {
            // The argument is the file name from the save dialog, opened for writing.
            ExcelWorkbook excel = new ExcelWorkbook(e.Argument.ToString(), System.IO.FileAccess.Write);

            excel.GoToSheet("Sheet1");

            // Rows start at 1. Each class takes one row with its caption in column 1, followed by
            // one row per member. For example, a class with two members fills rows 1 to 3, and the
            // next class starts at row 4.
            int row = 1;
            List<IModelClass> types = new List<IModelClass>();
            for (int i = 0; i < Application.Model.BOModel.NodeCount; i++)
            {
                // Null model nodes are skipped so that only real classes are listed and sorted.
                if (Application.Model.BOModel[i] != null)
                {
                    types.Add(Application.Model.BOModel[i]);
                }
            }
            types.Sort(new ModelClassComparer());

            foreach (IModelClass type in types)
            {
                excel.WriteCellValue(row, 1, type.Caption);

                row++;

                List<IModelMember> properties = new List<IModelMember>();
                properties.AddRange(type.AllMembers);
                properties.Sort(new ModelMemberComparer());

                foreach (IModelMember property in properties)
                {
                    // If caption equals name, only the name is written. Otherwise both are shown:
                    // a member named CreatedOn with caption "Created On" becomes "CreatedOn
                    // (Created On)".
                    if (property.Name == property.Caption)
                    {
                        excel.WriteCellValue(row, 2, property.Name);
                    }
                    else
                    {
                        excel.WriteCellValue(row, 2, string.Format("{0} ({1})", property.Name, property.Caption));
                    }
                    // Column 3 holds the caption of the member's type, looked up by the type's
                    // full name.
                    excel.WriteCellValue(row, 3, CaptionHelper.GetClassCaption(property.Type.FullName));
                    row++;
                }
            }

            excel.Close();
        }

        #endregion

        #region OnActivated

        protected override void OnActivated()
        {
            base.OnActivated();
            // Import/Export is shown only when the security system grants model-operation
            // permission. The key is this controller's Name, so other keys can still hide the
            // action.
            bool giveAccess = SecuritySystem.IsGranted(new ModelOperationPermissionRequest());
            actionImportExport.Active[Name] = giveAccess;

            // Checked at each activation, so the action appears only if a debugger is attached at
            // that moment.
            actionCreateTypeList.Active[Name] = Debugger.IsAttached;
        }

        #endregion

        #endregion

        /// <summary>
        /// Disposes the designer container, which also owns both actions.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction actionImportExport;
        private DevExpress.ExpressApp.Actions.SimpleAction actionCreateTypeList;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionImportExport = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionCreateTypeList = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionImportExport
            // 
            this.actionImportExport.Caption = "Import/Export Data";
            this.actionImportExport.Category = "Tools";
            this.actionImportExport.Id = "actionImportExport";
            this.actionImportExport.ImageName = "ImportExport";
            this.actionImportExport.Tag = null;
            this.actionImportExport.TypeOfView = null;
            this.actionImportExport.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionBackup_Execute);
            // 
            // actionCreateTypeList
            // 
            this.actionCreateTypeList.Caption = "Create Type List";
            this.actionCreateTypeList.Category = "Tools";
            this.actionCreateTypeList.Id = "actionCreateTypeList";
            this.actionCreateTypeList.ImageName = "TypeList";
            this.actionCreateTypeList.Tag = null;
            this.actionCreateTypeList.TypeOfView = null;
            this.actionCreateTypeList.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionCreateTypeList_Execute);
            // 
            // BackupRestoreWC
            // 
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;

        }

        #endregion
    }

    internal class ModelClassComparer : IComparer<IModelClass>
    {

        #region IComparer<IModelClass> Members

        /// <summary>
        /// Orders by caption using String.CompareTo, a culture-sensitive comparison.
        /// </summary>
        public int Compare(IModelClass x, IModelClass y)
        {
            return x.Caption.CompareTo(y.Caption);
        }

        #endregion
    }

    internal class ModelMemberComparer : IComparer<IModelMember>
    {

        #region IComparer<IModelMember> Members

        /// <summary>
        /// Same caption ordering as the class comparer, applied to members.
        /// </summary>
        public int Compare(IModelMember x, IModelMember y)
        {
            return x.Caption.CompareTo(y.Caption);
        }

        #endregion
    }
}
