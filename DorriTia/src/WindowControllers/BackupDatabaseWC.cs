/*
 * Adds a "Perform Full Backup" choice action to the main window with Offsite and Local submenus,
 * each listing saved backup destinations followed by Edit and New entries. Picking a complete
 * destination runs the backup on a background worker. Picking an incomplete one opens its detail
 * view modally, and the backup starts when that view closes if the settings are now complete. The
 * worker has a database utility write a backup to the destination's server location; offsite runs
 * then zip and encrypt that file through its mapped path, split it into pieces, upload them to a
 * web service session and may shut the machine down, while local runs with a mapped path prune old
 * backup files down to a maximum count. SetActionVisibility must run before RefreshList because it
 * caches the two submenu items that RefreshList fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Ionic.Zip;
using DorriTia.com.zalsato.backup;
using DorriTia.Models;
using OmegaConfigurationServerUtils.Utils;
using MilaRix;
using MilaRix.Models;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using BackgroundWorker = MilaRix.Utils.OmegaBackgroundWorker;

namespace DorriTia.WindowControllers {
    public class BackupDatabaseWC : WindowController {
        /// <summary>
        /// The top-level Offsite and Local items built in InitializeComponent, found by their Data
        /// strings in SetActionVisibility; they stay null until that method runs, and RefreshList
        /// depends on them.
        /// </summary>
        private ChoiceActionItem offsiteItem;
        private ChoiceActionItem localItem;
        /// <summary>
        /// RegisterActions hands the framework the action that InitializeComponent placed in
        /// components, so InitializeComponent has to run first.
        /// </summary>
        public BackupDatabaseWC() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            SetActionVisibility();
            RefreshList();
            // The handler is attached on every activation, and each options update re-evaluates
            // whether the offsite submenu is enabled.
            ApplicationOptions.ApplicationOptionsUpdated += ApplicationOptions_ApplicationOptionsUpdated;
        }

        private void ApplicationOptions_ApplicationOptionsUpdated(object sender, EventArgs e) {
            SetActionVisibility();
        }

        private void SetActionVisibility() {
            foreach (ChoiceActionItem item in actionOffsiteBackup.Items) {
                if (item.Data as string == "OFFSITE") {
                    offsiteItem = item;
                    // Offsite is enabled only when a licensing manager exists, its license is
                    // valid, and the backup license value is a non-empty date later than now; a
                    // value that is not a date makes Convert.ToDateTime throw. Keying Enabled by
                    // the controller Name leaves other keys free to disable the item too.
                    item.Enabled[Name] = AppHelper.LicensingManager != null && AppHelper.LicensingManager.HasValidLicense() && AppHelper.LicensingManager.GetLicenseValue(DorriTiaModule.KEYBACKUPLICENSE) != null && !String.IsNullOrEmpty(AppHelper.LicensingManager.GetLicenseValue(DorriTiaModule.KEYBACKUPLICENSE)) && Convert.ToDateTime(AppHelper.LicensingManager.GetLicenseValue(DorriTiaModule.KEYBACKUPLICENSE)) > DateTime.Now;
                } else if (item.Data as string == "LOCAL") {
                    localItem = item;
                }
            }
        }

        private void RefreshList() {
            // Clearing first keeps repeated refreshes, which run after every modal view closes,
            // from duplicating entries.
            offsiteItem.Items.Clear();
            localItem.Items.Clear();
            IObjectSpace os = Application.CreateObjectSpace();
            var collection = os.CreateCollection(typeof(BackupDestination));

            foreach (BackupDestination bd in collection) {
                // Each item's Data is the destination object itself. This is how Execute tells
                // destinations (non-string Data) apart from the Edit and New commands (string
                // Data).
                offsiteItem.Items.Add(new ChoiceActionItem(bd.Name, bd));
            }
            if (collection is IDisposable) {
                ((IDisposable)collection).Dispose();
            }

            var localCollection = os.CreateCollection(typeof(LocalOnlyBackupDestination));

            foreach (LocalOnlyBackupDestination bd in localCollection) {
                localItem.Items.Add(new ChoiceActionItem(bd.Name, bd));
            }
            if (localCollection is IDisposable) {
                ((IDisposable)localCollection).Dispose();
            }

            // Edit and New are appended after the destinations, and BeginGroup draws a separator
            // above Edit.
            offsiteItem.Items.Add(new ChoiceActionItem("Edit", "EDIT") { BeginGroup = true });
            offsiteItem.Items.Add(new ChoiceActionItem("New", "NEW") { });
            localItem.Items.Add(new ChoiceActionItem("Edit", "EDIT") { BeginGroup = true });
            localItem.Items.Add(new ChoiceActionItem("New", "NEW") { });
        }

        private void actionOffsiteBackup_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // String Data marks an Edit or New command; the parent item's Data, OFFSITE or LOCAL,
            // picks the destination type it acts on.
            if (e.SelectedChoiceActionItem.Data is string) {
                string type = e.SelectedChoiceActionItem.Data as string;

                //New Offsite Destination
                if (type == "NEW") {
                    // Go to New Backup Wizard
                    if (e.SelectedChoiceActionItem.ParentItem.Data as string == "OFFSITE") {
                        CreateNew(typeof(BackupDestination));
                    } else if (e.SelectedChoiceActionItem.ParentItem.Data as string == "LOCAL") {
                        CreateNew(typeof(LocalOnlyBackupDestination));
                    }
                    //Edit Offsite Destinations
                } else if (type == "EDIT") {
                    if (e.SelectedChoiceActionItem.ParentItem.Data as string == "OFFSITE") {
                        Edit(typeof(BackupDestination));
                    } else if (e.SelectedChoiceActionItem.ParentItem.Data as string == "LOCAL") {
                        Edit(typeof(LocalOnlyBackupDestination));
                    }
                }
            } else {
                IBackupDestination destination = e.SelectedChoiceActionItem.Data as IBackupDestination;

                // A destination is incomplete without ServerBackupLocation; an offsite destination
                // also needs ServerBackupLocationMap, while a local one may leave the map empty.
                if (destination.ServerBackupLocation == null || (destination is BackupDestination && destination.ServerBackupLocationMap == null)) {
                    IObjectSpace os = Application.CreateObjectSpace();
                    // The destination is reloaded by Oid into a new object space, so editing
                    // happens outside the space that filled the menu.
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, os.GetObjectByKey(destination.GetType(), destination.Oid));
                    e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                    // CreatedView_Closed refreshes the menu and then retries the backup, which
                    // lets the detail view act as a setup step before the first run.
                    e.ShowViewParameters.CreatedView.Closed += CreatedView_Closed;
                    e.ShowViewParameters.Context = "WizardDetailViewForm";
                } else {
                    PerformBackup(destination);
                }
            }
        }

        private void CreatedView_Closed(object sender, EventArgs e) {
            RefreshList();
            var destination = (sender as DetailView).CurrentObject as IBackupDestination;
            // This repeats the completeness test from Execute with the conditions inverted, so
            // closing the view with settings still missing starts nothing.
            if (destination.ServerBackupLocation != null && (destination is LocalOnlyBackupDestination || destination.ServerBackupLocationMap != null)) {
                PerformBackup(destination);
            }
        }

        /// <summary>
        /// Shows every destination of the given type in a modal list view; closing it rebuilds the
        /// menu so added, renamed or deleted destinations appear.
        /// </summary>
        private void Edit(Type type) {
            IObjectSpace os = Application.CreateObjectSpace();
            ListView view = Application.CreateListView(os, type, true);
            view.Closed += view_Closed;
            var svp = new ShowViewParameters(view) { Context = TemplateContext.View, TargetWindow = TargetWindow.NewModalWindow };
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, actionOffsiteBackup));
        }

        /// <summary>
        /// Creates the new destination in its own object space and shows it in the wizard context
        /// with a DialogController; closing the view rebuilds the menu.
        /// </summary>
        private void CreateNew(Type type) {
            IObjectSpace os = Application.CreateObjectSpace();
            DetailView view = Application.CreateDetailView(os, os.CreateObject(type));
            view.Closed += view_Closed;
            var svp = new ShowViewParameters(view) { Context = "WizardDetailViewForm", TargetWindow = TargetWindow.NewModalWindow };
            svp.Controllers.Add(new DevExpress.ExpressApp.SystemModule.DialogController());
            svp.Context = "WizardDetailViewForm";
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, actionOffsiteBackup));
        }

        private void view_Closed(object sender, EventArgs e) {
            RefreshList();
        }

        /// <summary>
        /// Menu selections always go through the confirmation prompt, which only offsite
        /// destinations actually show.
        /// </summary>
        private void PerformBackup(IBackupDestination destination) {
            PerformBackup(destination, true);
        }

        /// <summary>
        /// Passing prompt as false skips the offsite confirmation; local backups never prompt. The
        /// destination becomes the worker's argument.
        /// </summary>
        public void PerformBackup(IBackupDestination destination, bool prompt) {
            if (destination is BackupDestination) {
                if (prompt) {
                    System.Windows.Forms.DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("All of your data will be backed up to an offsite location. This process may take a long time. Are you sure you want to perform this backup?", "Perform Offsite Backup", System.Windows.Forms.MessageBoxButtons.YesNo);

                    if (result != System.Windows.Forms.DialogResult.Yes) {
                        return;
                    }
                }
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.CompletionMessage = "Backup Complete";
            worker.DoWork += worker_DoWork;

            if (!(destination is BackupDestination)) {
                // Local runs get a plain indicator and offsite runs a progress indicator, matching
                // that only the offsite path reports stepwise percentages.
                ProgressBarManager.CreateIndicator(worker, "Local Backup");
            } else {
                ProgressBarManager.CreateProgressIndicator(worker, "Offsite Backup");
            }

            (Application as DevExpress.ExpressApp.Win.WinApplication).GetUserChoice("Starting Backup", System.Windows.Forms.MessageBoxButtons.OK);
            // worker_DoWork runs in the background with the destination as e.Argument.
            worker.RunWorkerAsync(destination);
        }

        /// <summary>
        /// Checks that the mapped path can be listed and, for offsite destinations, that the
        /// service opens. Each failure is logged and rethrown as an InvalidOperationException whose
        /// message names the path or address.
        /// </summary>
        private void TestBackupDestinationSettings(IBackupDestination destination) {
            try {
                Directory.GetFiles(destination.ServerBackupLocationMap);
            } catch (Exception e) {
                Tracing.Tracer.LogError(e);
                throw new InvalidOperationException(String.Format("The mapped path to the backup server could not be reached. Please ensure the path exists and that you have access to it\r\n{0}", destination.ServerBackupLocationMap));
            }

            try {
                if (destination is BackupDestination) {
                    using (BackupService service = new BackupService { Url = (destination as BackupDestination).Address }) {
                        service.Open();
                    }
                }
            } catch (Exception e) {
                Tracing.Tracer.LogError(e);
                throw new InvalidOperationException(String.Format("Could not connect to the backup server. Please ensure you have specified the correct path.\r\nCurrent Path: {0}", (destination as BackupDestination).Address));
            }
        }

        /// <summary>
        /// Any exception is caught at the end and stored on the worker's Exception property, so
        /// failures do not escape the worker thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                int progress = 0;
                OmegaBackgroundWorker worker = sender as OmegaBackgroundWorker;
                worker.WorkerReportsProgress = true;
                IBackupDestination destination = e.Argument as IBackupDestination;

                // Settings are always tested for offsite runs, but for local runs only when a
                // mapped path is set.
                if (destination is BackupDestination || !String.IsNullOrEmpty(destination.ServerBackupLocationMap)) {
                    TestBackupDestinationSettings(destination);
                }

                string connString = OmegaConfigurationServerUtils.Utils.ProgramConfigurationHelper.GetConnectionString(Application.ApplicationName);
                // The factory chooses the backup utility from the connection string.
                IDBBackupRestoreUtil backupUtil = DBBackupRestoreFactory.GetBackupUtil(connString);
                string backupLocation = destination.ServerBackupLocation;
                // Backup Database
                worker.StatusMessage = "Backing up database...";
                worker.ReportProgress(progress);
                // BackupDB receives backupLocation by ref and may replace it with the path of the
                // file it wrote, as seen by the database server.
                if (!backupUtil.BackupDB(connString, ref backupLocation, destination.BackupUtilityProgramPath)) {
                    throw new InvalidOperationException(String.Format("Could not backup database to {0}", destination.ServerBackupLocation));
                }

                if (destination is BackupDestination) {
                    worker.StatusMessage = "Copying backup...";
                    progress = 5;
                    (sender as BackgroundWorker).ReportProgress(progress);
                    // Staging folder under the user's local application data; the Replace
                    // collapses a doubled backslash that appears when the folder path already ends
                    // in one.
                    string destinationFolder = String.Format(@"{0}\Zalsato Software Inc\Backup\", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).Replace("\\\\", "\\");
                    if (!Directory.Exists(Path.GetDirectoryName(destinationFolder))) {
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationFolder));
                    }
                    // Swaps the server-side prefix for the mapped share so this machine can read
                    // the server's file. For example, location D:\Backups with map \\srv\Backups
                    // turns D:\Backups\x.bak into \\srv\Backups\x.bak.
                    string localBackupPath = backupLocation.Replace(destination.ServerBackupLocation, destination.ServerBackupLocationMap);
                    // The zip is named by day, month and year, so two offsite backups on one day
                    // share a file name.
                    string zipPath = String.Format(@"{0}\Backup_{1}.zip", destinationFolder, DateTime.Now.ToString("dd_MM_yyyy"));
                    try {
                        worker.StatusMessage = "Compressing and encrypting...";
                        worker.ReportProgress(progress);
                        ZipFile(localBackupPath, zipPath);
                        // From here backupLocation names the zip, which supplies the uploaded file
                        // name, the checksum and the cleanup folder.
                        backupLocation = zipPath;
                    } catch (Exception ex) {
                        throw new InvalidOperationException("Could not copy backup to local machine.", ex);
                    }

                    progress = 10;
                    worker.StatusMessage = "Diffusing backup...";
                    (sender as BackgroundWorker).ReportProgress(progress);
                    SplitFileUtility splitFileUtility = new SplitFileUtility();
                    splitFileUtility.Cleanup(Path.GetDirectoryName(backupLocation));
                    List<String> splitFilePaths = splitFileUtility.SplitFile(backupLocation, destinationFolder);

                    worker.StatusMessage = "Connecting to backup service...";
                    worker.ReportProgress(progress);

                    using (BackupService service = new BackupService { Url = (destination as BackupDestination).Address }) {
                        service.Open();
                        // Initiate takes the license data and the piece count and returns the
                        // session key used by every later upload, finalize and close call.
                        string sessionKey = service.Initiate(AppHelper.LicensingManager.GetLicenseData(), splitFilePaths.Count);

                        worker.StatusMessage = "Transferring diffused backup files...";
                        worker.ReportProgress(progress);
                        for (int i = 0; i < splitFilePaths.Count; i++) {
                            string path = splitFilePaths[i];
                            Byte[] fileContents = null;
                            // Each piece is read whole into memory and uploaded with its index i,
                            // which gives the service the piece order.
                            using (FileStream fs = new FileStream(path, FileMode.Open)) {
                                fileContents = new byte[fs.Length];
                                fs.Read(fileContents, 0, fileContents.Length);
                            }
                            service.UploadFile(sessionKey, fileContents, i);

                            // Upload progress maps onto 10 to 95. With 4 pieces, after the second
                            // (i = 1), part is 2/4 = 0.5, so 85 × 0.5 + 10 = 52.5, which
                            // Convert.ToInt32 rounds to even, giving 52.
                            decimal part = ((decimal)(i + 1) / (decimal)splitFilePaths.Count);
                            part = (85 * part) + 10;
                            (sender as BackgroundWorker).ReportProgress(Convert.ToInt32(part));
                        }

                        // FinalizeAndEmail gets the zip's name, its MD5 checksum and the email
                        // address. A false result is reported as a checksum mismatch, but only
                        // after the session is closed and the temporary files are removed.
                        bool success = service.FinalizeAndEmail(sessionKey, Path.GetFileName(backupLocation), MD5Hashing.GetMD5ChecksumForFile(backupLocation), (destination as BackupDestination).EmailAddress);
                        service.Close(sessionKey);


                        worker.StatusMessage = "Cleaning up...";
                        (sender as BackgroundWorker).ReportProgress(99);

                        splitFileUtility.Cleanup(Path.GetDirectoryName(backupLocation));
                        // The server backup read through the mapped path is deleted only when
                        // DeleteOriginalBackup is set; the zip is always deleted. DeleteFile logs
                        // failures instead of throwing.
                        if ((destination as BackupDestination).DeleteOriginalBackup) {
                            DeleteFile(localBackupPath);
                        }
                        DeleteFile(zipPath);

                        
                        if (!success) {
                            throw new InvalidDataException("The backup failed because the checksums do not match. Please contact your system administrator.");
                        }

                        // Only the time of day of each stored value is used, rebuilt on today's
                        // date.
                        DateTime shutDownStart = DateTime.Today.AddMinutes((destination as BackupDestination).ShutDownStartTime.TimeOfDay.TotalMinutes);
                        DateTime shutDownEnd = DateTime.Today.AddMinutes((destination as BackupDestination).ShutDownEndTime.TimeOfDay.TotalMinutes);

                        // An end at or before the start means the window crosses midnight. For
                        // example, 22:00 to 02:00 is yesterday 22:00 to today 02:00 before 02:00,
                        // and today 22:00 to tomorrow 02:00 after it.
                        if (shutDownEnd.TimeOfDay <= shutDownStart.TimeOfDay) {
                            if (DateTime.Now < shutDownEnd) {
                                shutDownStart = shutDownStart.AddDays(-1);
                            } else {
                                shutDownEnd = shutDownEnd.AddDays(1);
                            }
                        }

                        if ((destination as BackupDestination).ShutDownComputerWhenComplete) {
                            // Shutdown needs ShutDownComputerWhenComplete, plus either the current
                            // time inside the window or an unset (DateTime.MinValue) start or end.
                            // With no window, the machine therefore always shuts down; the
                            // arguments request a shutdown after 10 seconds.
                            if ((DateTime.Now >= shutDownStart && DateTime.Now <= shutDownEnd) || (((destination as BackupDestination).ShutDownStartTime == DateTime.MinValue || (destination as BackupDestination).ShutDownEndTime == DateTime.MinValue))) {
                                Process.Start("shutdown.exe", "-s -t 10");
                            }
                        }
                    }
                } else if (!String.IsNullOrEmpty(destination.ServerBackupLocationMap)) {
                    // Remove old backups to the configured amount
                    if ((destination as LocalOnlyBackupDestination).MaxBackupCount > 0) {
                        // The database name comes from Initial Catalog, falling back to Database,
                        // and matches backup files whose names end in "_" plus that name.
                        string dbName = new DevExpress.Xpo.DB.Helpers.ConnectionStringParser(connString).GetPartByName("initial catalog");
                        if (string.IsNullOrEmpty(dbName)) {
                            dbName = new DevExpress.Xpo.DB.Helpers.ConnectionStringParser(connString).GetPartByName("database");
                        }

                        // Keyed by creation time, so index 0 is the oldest file. Add throws
                        // ArgumentException if two files share a creation time, and the outer
                        // catch then stores that exception.
                        SortedList<DateTime, string> backups = new SortedList<DateTime, string>();
                        foreach (string fileName in Directory.GetFiles(destination.ServerBackupLocationMap, String.Format("*_{0}.*", dbName))) {
                            backups.Add(File.GetCreationTime(fileName), fileName);
                        }

                        // Oldest files are deleted until the count equals MaxBackupCount. For
                        // example, a maximum of 3 with 5 matching files removes the two oldest; a
                        // maximum of 0 or less skips pruning entirely.
                        while (backups.Count > (destination as LocalOnlyBackupDestination).MaxBackupCount) {
                            try {
                                File.Delete(backups.Values[0]);
                                backups.RemoveAt(0);
                            } catch (Exception ex) {
                                Tracing.Tracer.LogError(ex);
                                // The first failed delete stops pruning and surfaces as a
                                // UserFriendlyException through the worker's Exception.
                                throw new DevExpress.ExpressApp.UserFriendlyException("The local backup completed but previous backups could not be removed");
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                (sender as BackgroundWorker).Exception = ex;
            }
        }

        /// <summary>
        /// Logs and swallows delete failures so cleanup never aborts the backup's outcome.
        /// </summary>
        private void DeleteFile(string path) {
            try {
                File.Delete(path);
            } catch (Exception ex) {
                Tracing.Tracer.LogError(ex);
            }
        }

        /// <summary>
        /// Builds a single-entry archive with the file at its root (empty directory path), AES-256
        /// encryption with a fixed password, and Zip64 only when the size requires it.
        /// </summary>
        private void ZipFile(string srcfilepath, string outputpath) {
            ZipFile zip = new ZipFile();
            zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
            zip.Encryption = EncryptionAlgorithm.WinZipAes256;
            zip.Password = "<ZIP_PASSWORD>";
            zip.AddFile(srcfilepath, string.Empty);
            zip.Save(outputpath);
        }

        /// <summary>
        /// The container owns actionOffsiteBackup and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private SingleChoiceAction actionOffsiteBackup;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the action in the Tools category with two parent items whose Data strings,
        /// OFFSITE and LOCAL, are what SetActionVisibility and the Execute handler match on; it
        /// also wires Execute and limits the controller to the main window.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.actionOffsiteBackup = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // actionOffsiteBackup
            // 
            this.actionOffsiteBackup.Caption = "Perform Full Backup";
            this.actionOffsiteBackup.Category = "Tools";
            this.actionOffsiteBackup.ConfirmationMessage = null;
            this.actionOffsiteBackup.EmptyItemsBehavior = DevExpress.ExpressApp.Actions.EmptyItemsBehavior.None;
            this.actionOffsiteBackup.Id = "actionOffsiteBackup";
            this.actionOffsiteBackup.ImageName = "Backup";
            choiceActionItem1.Caption = "Offsite";
            choiceActionItem1.Data = "OFFSITE";
            choiceActionItem1.ImageName = "OffsiteBackup";
            choiceActionItem1.Shortcut = null;
            choiceActionItem2.Caption = "Local";
            choiceActionItem2.Data = "LOCAL";
            choiceActionItem2.ImageName = "LocalHardDrive";
            choiceActionItem2.Shortcut = null;
            this.actionOffsiteBackup.Items.Add(choiceActionItem1);
            this.actionOffsiteBackup.Items.Add(choiceActionItem2);
            this.actionOffsiteBackup.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.actionOffsiteBackup.Shortcut = null;
            this.actionOffsiteBackup.ShowItemsOnClick = true;
            this.actionOffsiteBackup.Tag = null;
            this.actionOffsiteBackup.TargetObjectsCriteria = null;
            this.actionOffsiteBackup.TargetViewId = null;
            this.actionOffsiteBackup.ToolTip = null;
            this.actionOffsiteBackup.TypeOfView = null;
            this.actionOffsiteBackup.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionOffsiteBackup_Execute);
            // 
            // BackupDatabaseWC
            // 
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }
    }
}
