/*
 * Replaces the standard Edit Model action with a Tools dropdown that also distributes or clears
 * model differences and imports or exports the user's model file. The dropdown runs the chosen
 * action itself. The stock Edit Model action stays hidden except while its own execution runs.
 * Export and import read and write the XmlStore record linked through the XmlUser whose UserId is
 * the current user's Oid. Both also change the user's DontSaveModelOnExit flag, each in its own
 * way.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;
using System.Windows.Forms;

using System.IO;
using DevExpress.ExpressApp.Win.SystemModule;

using OmegaSecurity.Models;
using OmegaSecurity.WindowControllers;

namespace OmegaSecurity.Win.WindowControllers
{
    public class OmegaEditModelController : EditModelController
    {
        private IContainer components;
        private SingleChoiceAction actionModel;
        private SimpleAction actionImportModelFile;
        private SimpleAction actionExportModelFile;

        public OmegaEditModelController()
        {
            InitializeComponent();
            // Copies the base Edit Model icon so the dropdown looks like the action it replaces.
            actionModel.ImageName = EditModelAction.ImageName;
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Hides the base action under this controller's key. The dropdown appears only when
            // model editing is granted to the current user.
            EditModelAction.Active[Name] = false;
            actionModel.Active[Name] = SecuritySystem.IsGranted(new ModelOperationPermissionRequest());
            CreateDropdownActions();
        }

        void CreateDropdownActions()
        {
            // Each item carries its SimpleAction in Data, which actionModel_Execute uses to decide
            // what to run. ModelDifferencesWC must be present in the frame.
            actionModel.Items.Add(CreateItem(Frame.GetController<EditModelController>().EditModelAction));
            actionModel.Items.Add(CreateItem(Frame.GetController<ModelDifferencesWC>().DistributeModelAction));
            actionModel.Items.Add(CreateItem(Frame.GetController<ModelDifferencesWC>().ClearModelAction));
            actionModel.Items.Add(CreateItem(actionImportModelFile));
            actionModel.Items.Add(CreateItem(actionExportModelFile));
        }
        ChoiceActionItem CreateItem(SimpleAction action)
        {
            // Caption and image come from the wrapped action, so the dropdown entry mirrors it.
            ChoiceActionItem item = new ChoiceActionItem(action.Caption, action);
            item.ImageName = action.ImageName;
            return item;
        }

        private void actionModel_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // The Edit Model item is recognized by comparing references with this controller's own
            // EditModelAction.
            if (e.SelectedChoiceActionItem.Data == EditModelAction)
            {
                try
                {
                    // The action is hidden under this key, so it is briefly made active for
                    // DoExecute. The finally block hides it again even if editing throws, and
                    // BeginUpdate/EndUpdate wrap the toggle.
                    EditModelAction.BeginUpdate();
                    EditModelAction.Active[Name] = true;
                    EditModelAction.DoExecute();
                }
                finally
                {
                    EditModelAction.Active[Name] = false;
                    EditModelAction.EndUpdate();
                }
            }
            else
            {
                // Any other item holds a SimpleAction. Its confirmation message, if set, is asked
                // here before DoExecute, and answering No cancels.
                SimpleAction actionToExecute = e.SelectedChoiceActionItem.Data as SimpleAction;
                if (!String.IsNullOrEmpty(actionToExecute.ConfirmationMessage) &&
                    ((WinApplication)Application).GetUserChoice(actionToExecute.GetFormattedConfirmationMessage(),
                        MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                (e.SelectedChoiceActionItem.Data as SimpleAction).DoExecute();
            }
        }

        private void actionExportModelFile_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // A new object space loads the current user, so the flag change is committed apart
            // from any open view.
            IObjectSpace objectSpace = Application.CreateObjectSpace();
            OmegaUser user = objectSpace.GetObject<OmegaUser>((OmegaUser)SecuritySystem.CurrentUser);

            // Keeps the user's DontSaveModelOnExit value and commits it as false before
            // SaveModelChanges. The kept value is restored at the end on both branches.
            bool lastSizeState = user.DontSaveModelOnExit;
            user.DontSaveModelOnExit = false;
            user.Save();
            objectSpace.CommitChanges();

            Application.SaveModelChanges();
            // The store is found in two steps: XmlUser by UserId equal to the user's Oid, then
            // XmlStore by that XmlUser. If no store is found, there is nothing to export.
            XmlUser xmlUser = objectSpace.FindObject<XmlUser>(new DevExpress.Data.Filtering.BinaryOperator("UserId", user.Oid));
            XmlStore xmlStore = objectSpace.FindObject<XmlStore>(new DevExpress.Data.Filtering.BinaryOperator("User", xmlUser));
            if (xmlStore != null)
            {
                using (SaveFileDialog fileDlg = new SaveFileDialog())
                {
                    // The filter lists only .osm files, and AddExtension appends the extension
                    // when the user types a bare name.
                    fileDlg.Filter = "Zalsato Model File |*.osm";
                    fileDlg.AddExtension = true;
                    DialogResult result = fileDlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        using (TextWriter xmlWriter = new StreamWriter(fileDlg.FileName))
                        {
                            // The stored XML is written unchanged as the whole file.
                            string xml = xmlStore.XmlData;
                            xmlWriter.Write(xml);
                            xmlWriter.Close();
                        }
                        ((WinApplication)Application).GetUserChoice("Model file was exported successfully to " + fileDlg.FileName, MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                ((WinApplication)Application).GetUserChoice("No model file changes found", MessageBoxButtons.OK);
            }

            user.DontSaveModelOnExit = lastSizeState;
            user.Save();
            objectSpace.CommitChanges();
        }

        private void actionImportModelFile_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace();
            // Loaded in a separate object space, as in export, so the XmlUser, XmlStore and flag
            // changes commit together with it.
            OmegaUser user = objectSpace.GetObject<OmegaUser>((OmegaUser)SecuritySystem.CurrentUser);
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                fileDlg.Filter = "Zalsato Model File |*.osm";
                DialogResult result = fileDlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The check is case-sensitive, so a name ending in ".OSM" takes the rejection
                    // branch.
                    if (fileDlg.FileName.EndsWith(".osm"))
                    {
                        string xml = String.Empty;
                        using (TextReader xmlReader = new StreamReader(fileDlg.FileName))
                        {
                            xml = xmlReader.ReadToEnd();
                            xmlReader.Close();
                            // Creates the XmlUser for this user if none exists and commits it
                            // before the XmlStore lookup that filters on it.
                            XmlUser xmlUser = objectSpace.FindObject<XmlUser>(new DevExpress.Data.Filtering.BinaryOperator("UserId", user.Oid));
                            if (xmlUser == null)
                            {
                                xmlUser = objectSpace.CreateObject<XmlUser>();
                                xmlUser.UserId = objectSpace.GetObject<Guid>(user.Oid);
                                xmlUser.Save();
                                objectSpace.CommitChanges();
                            }
                            XmlStore xmlStore = objectSpace.FindObject<XmlStore>(new DevExpress.Data.Filtering.BinaryOperator("User", xmlUser));
                            // An existing store gets its XML replaced; otherwise a new one is
                            // created with an empty Aspect.
                            if (xmlStore != null)
                            {
                                xmlStore.XmlData = xml;
                                xmlStore.Save();
                            }
                            else
                            {
                                xmlStore = objectSpace.CreateObject<XmlStore>();
                                xmlStore.User = xmlUser;
                                xmlStore.XmlData = xml;
                                xmlStore.Aspect = "";
                                xmlStore.Save();
                            }
                        }
                        // After import the flag is left true, unlike export, which restores the
                        // previous value. The final message says the imported model applies only
                        // after the application is reopened.
                        user.DontSaveModelOnExit = true;
                        user.Save();
                        objectSpace.CommitChanges();
                        // If the user answers Yes, the imported model is also distributed by
                        // running DistributeModelAction directly.
                        if (((WinApplication)Application).GetUserChoice(CaptionHelper.GetLocalizedText("Messages", "ImportDistributeModel"), MessageBoxButtons.YesNo)
                            == DialogResult.Yes)
                        {
                            Frame.GetController<ModelDifferencesWC>().DistributeModelAction.DoExecute();
                        }
                        ((WinApplication)Application).GetUserChoice("Model file was imported successfully, please close and re-open the application for the changes to be applied", MessageBoxButtons.OK);
                    }
                    else
                    {
                        ((WinApplication)Application).GetUserChoice("You must choose an Zalsato Model File to import (.osm)", MessageBoxButtons.OK);
                    }
                }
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
        /// Creates the three actions in the shared container, sets their captions, categories, Ids
        /// and images, and wires their Execute handlers. Import and export target root views only,
        /// and the dropdown's items are operations that run on click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.actionModel = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.actionImportModelFile = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionExportModelFile = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionModel
            // 
            this.actionModel.Caption = "Edit Model";
            this.actionModel.Category = "Tools";
            this.actionModel.ConfirmationMessage = null;
            this.actionModel.Id = "actionModel";
            this.actionModel.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.actionModel.ShowItemsOnClick = true;
            this.actionModel.ToolTip = null;
            this.actionModel.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionModel_Execute);
            // 
            // actionImportModelFile
            // 
            this.actionImportModelFile.Caption = "Import Model File";
            this.actionImportModelFile.Category = "Model";
            this.actionImportModelFile.ConfirmationMessage = null;
            this.actionImportModelFile.Id = "actionImportModelFile";
            this.actionImportModelFile.ImageName = "Action_Open";
            this.actionImportModelFile.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.actionImportModelFile.ToolTip = null;
            this.actionImportModelFile.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportModelFile_Execute);
            // 
            // actionExportModelFile
            // 
            this.actionExportModelFile.Caption = "Export Model File";
            this.actionExportModelFile.Category = "Model";
            this.actionExportModelFile.ConfirmationMessage = null;
            this.actionExportModelFile.Id = "actionExportModelFile";
            this.actionExportModelFile.ImageName = "Action_Export";
            this.actionExportModelFile.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.actionExportModelFile.ToolTip = null;
            this.actionExportModelFile.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionExportModelFile_Execute);
            // 
            // OmegaEditModelController
            // 
            this.Actions.Add(this.actionModel);
            this.Actions.Add(this.actionImportModelFile);
            this.Actions.Add(this.actionExportModelFile);
        }


    }
}
